/*
 * Shows the items of a folder-like view provider in a data grid and hands every item-specific
 * decision (cell text and images, column definitions, sort fields, view construction, swipe
 * actions) to an ItemBehaviour set by a derived class. Assigning Folder or calling SetFolderAsync
 * swaps the view. BeforeCreateView tears down the old ICollectionView. CreateView then builds the
 * new one on the calling thread, or AsyncCreateView builds it on the thread pool and posts it back
 * to the UI thread. AfterCreatedView restores focus or selection. The nested ListViewController
 * turns the active single-line or multiline ColumnConfig into grid columns and sort state, and
 * writes column resizes and reorders back to the config and its folder. Async creation is
 * coordinated through asyncCreateViewLock, a pending counter and a cancellation token source, so
 * DestroyView and Dispose can cancel work in flight and wait for it.
 */
using RenriVel.Categories;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Forms;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Storage.Application.Mail;
using RenriVel.Collections;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Application.Contact;
using RenriVel.Resources.UI;
using Microsoft.Win32;
using ControlDataGrid = RenriVel.Common.UI.Controls.ControlDataGrid;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// Generic control for lists of Items (EmailItem, VCardItem, ...)
    /// </summary>
    public partial class controlItemListGeneric<TBaseItem, TBaseItemCollection> : controlItemList, IUIDispatcher, IItemsCountObserver
        where TBaseItem : class, new()
        where TBaseItemCollection : IItemCollection<TBaseItem>
    {
        #region Fields

        /// <summary>
        /// Builds grid columns from the active ColumnConfig and turns grid sort, resize and reorder
        /// events into config changes. It is created in the constructor and never replaced.
        /// </summary>
        private readonly ListViewController controller;
        private IViewProvider folder;
        /// <summary>
        /// Version id read from the folder when it was bound. SetFolderInternal compares it with
        /// folder.ViewVersionId, so the same folder is rebuilt once its provider reports a new
        /// version.
        /// </summary>
        private object viewVersionId;
        /// <summary>
        /// Folder for which AfterCreatedView last raised FolderChanged. It lets AfterCreatedView
        /// tell a switch to another folder apart from a rebuild of the same one.
        /// </summary>
        private IViewProvider lastBaseFolder;
        /// <summary>
        /// Folder path for Folder providers, otherwise a fresh GUID per binding. It is stored in
        /// outgoing data objects and compared in UpdateDragDropEffect to recognise a drop back onto
        /// this same list.
        /// </summary>
        private string dragAndDropKey;
        /// <summary>
        /// Target folder for paste and drop operations. While it is null, drops are refused and
        /// pastes do nothing.
        /// </summary>
        private Folder folderNew;
        /// <summary>
        /// folderColumns is the folder whose column layout is shown. folderColumnConfig and
        /// folderColumnConfigMultiline are the folders the lazy config getters load from. They
        /// become null once a config is assigned directly.
        /// </summary>
        private Folder folderColumns;
        private Folder folderColumnConfig;
        private Folder folderColumnConfigMultiline;
        private ICollectionView<TBaseItem> itemsView;
        /// <summary>
        /// Lazily built active configs. ColumnDefaultConfigChanged nulls both so the next read
        /// rebuilds them.
        /// </summary>
        private ColumnConfig columnConfig;
        private ColumnConfig columnConfigMultiline;
        /// <summary>
        /// Configs assigned through the ColumnConfig setters. When set, they win over folder-based
        /// defaults whenever the lazy getters rebuild.
        /// </summary>
        private ColumnConfig defaultColumnConfig;
        private ColumnConfig defaultColumnConfigMultiline;
        /// <summary>
        /// Nesting depth of BeginUpdate/EndUpdate. delayedUpdateItemCount records that a count
        /// notification was suppressed while the depth was above zero.
        /// </summary>
        private int updateCounter;
        private bool delayedUpdateItemCount;
        protected ColumnDefaultConfigPair columnDefaultConfigPair;
        private ItemBehaviour behaviourHandler;
        /// <summary>
        /// Focused item and horizontal scroll position saved by saveFocusedItem before a sort or
        /// column change. AfterCreatedView restores them when the same folder's view is rebuilt; -1
        /// means no column was saved.
        /// </summary>
        private TBaseItem lastFocusedItem;
        private int lastFirstVisibleColumn;
        /// <summary>
        /// Non-null while the grid's empty-list text is hidden during view creation. The
        /// NoItemsText setter writes here instead of to the grid in that state.
        /// </summary>
        private string cachedNoItemsText;
        /// <summary>
        /// Selection requested while the grid had no data source. AfterCreatedView applies it after
        /// a folder switch, and the current item takes priority over the selected items.
        /// </summary>
        private IEnumerable<TBaseItem> selectedItemsAfterCreateView;
        private TBaseItem currentItemAfterCreateView;
        private ViewModifiers viewModifiers;
        /// <summary>
        /// Number of thread-pool jobs still building a view for a non-null folder.
        /// WaitForSetFolderAsync blocks until it reaches zero.
        /// </summary>
        private int asyncCreateViewCount;
        /// <summary>
        /// Token source of the newest pending async creation. It is null when none is pending; the
        /// timer, refreshColumnConfigWithCheck and CancelAsyncCreateView test it for that.
        /// </summary>
        private CancellationTokenSource asyncCreateViewTokenSource;
        /// <summary>
        /// True only inside SelectDefaultItem, so the focus-change handler does not record the
        /// default pick as the folder's last item.
        /// </summary>
        private bool settingDefaultItem;
        /// <summary>
        /// The caller's auto-resize choice, kept apart from the grid's flag because SetMultiline
        /// forces auto-resize on in multiline mode and must restore this value when leaving it.
        /// </summary>
        private bool resizeColumnsToFit = true;
        /// <summary>
        /// Guards asyncCreateViewCount and asyncCreateViewTokenSource, and is the Monitor object
        /// that WaitForSetFolderAsync waits on and the worker pulses.
        /// </summary>
        private readonly object asyncCreateViewLock = new object();

        #endregion

        /// <summary>
        /// When false, ProcessCmdKey passes the Delete key to the base class instead of deleting.
        /// </summary>
        [DefaultValue(true)]
        public bool HandleShortcuts { get; set; } = true;

        #region Constructor and destructor

        /// <summary>
        /// Initializes a new instance of the ControlItemsListGeneric class.
        /// </summary>
        protected controlItemListGeneric()
        {
            ShowInAutomationControlView = false;
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true); /* needed because of multiline mode */
            // The controller subscribes to grid events and calls SetMultiline. behaviourHandler is
            // still null at this point, so the grid starts in single-line mode until the handler
            // is assigned.
            controller = new ListViewController(this);
            controller.FieldsChanging += controller_FieldsChanging;
            controller.SortFieldChanged += controller_SortFieldChanged;
            controller.SortFieldChanging += controller_SortFieldChanging;
            controller.MultilineChanged += controller_MultilineChanged;
            controlDataGrid.CellNeedText += controlDataGrid_CellNeedText;
            controlDataGrid.NeedGroupTitle += controlDataGrid_NeedGroupTitle;
            controlDataGrid.FocusedIndexChanged += controlDataGrid_FocusedIndexChanged;
            controlDataGrid.SelectedIndicesChanged += ControlDataGrid_SelectedIndicesChanged;
            controlDataGrid.LoadingValueForEdit += controlDataGrid_LoadingValueForEdit;
            controlDataGrid.SavingEditedValue += controlDataGrid_SavingEditedValue;
            controlDataGrid.RowSwipeActionPerformed += ControlDataGrid_RowSwipeActionPerformed;
            controlDataGrid.RowSwipeStart += ControlDataGrid_RowSwipeStart;

            // The category manager outlives this control, so these subscriptions are made only at
            // run time and removed in Dispose. They make the grid repaint after categories are
            // refreshed or removed, because category colors and names are drawn per cell.
            if (!UIUtils.DesignMode)
            {
                Program.CategoryManager.RefreshItems += Categories_RefreshItems;
                Program.CategoryManager.RemoveItems += Categories_RemoveItems;
            }
        }

        /// <summary>
        /// Gets or sets the handler of the item specific behaviour.
        /// </summary>
        protected ItemBehaviour BehaviourHandler
        {
            get
            {
                return behaviourHandler;
            }
            // Multiline mode depends on the handler's UseCustomLayout, so a new handler triggers a
            // re-check that may switch the layout and rebuild the columns.
            set
            {
                behaviourHandler = value;
                controller.SetMultiline();
            }
        }

        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Pending async work is cancelled first, then the call blocks until every worker job
            // has finished building. No pool thread can then use the handler or folder while they
            // are torn down.
            CancelAsyncCreateView();
            WaitForSetFolderAsync();
            if (disposing)
            {
                // Binding a null folder unhooks the ViewVersionIdChanged subscription and, unless
                // the control already reports disposal, destroys the view.
                SetFolderInternal(null, true);
                (behaviourHandler as IDisposable)?.Dispose();
                if (!UIUtils.DesignMode)
                {
                    Program.CategoryManager.RefreshItems -= Categories_RefreshItems;
                    Program.CategoryManager.RemoveItems -= Categories_RemoveItems;
                }
            }
            base.Dispose(disposing);
        }

        /// <inheritdoc />
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);

            // Keeps the loading indicator's background matched to the list.
            controlWaiting1.BackColor = BackColor;
        }

        /// <summary>
        /// This method is called by the Windows.Forms.Control.Scale(ContainerControl) method when the control is being scaled, and before a call to the Windows.Forms.Control.SetBoundsCore(Int32, Int32, Int32, Int32, BoundsSpecified) method.
        /// </summary>
        /// <param name="factor">A Windows.Forms.SizeF structure that specifies the factor by which the height and width of the control is to be scaled.</param>
        /// <param name="specified">A bitwise combination of Windows.Forms.BoundsSpecified values.</param>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            // The handler rescales its own size-dependent values before the base class scales the
            // child controls.
            if (behaviourHandler != null)
                behaviourHandler.Scale();
            base.ScaleControl(factor, specified);
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Categories_RefreshItems and Categories_RemoveItems only repaint, because category
        /// swatches are read again from the item when each cell is drawn.
        /// </summary>
        private void Categories_RefreshItems(object sender, ItemPropertyChangedEventArgs<Category> e)
        {
            CommonUIUtils.BeginInvalidateSafe(DataGrid);
        }
        private void Categories_RemoveItems(object sender, ItemEventArgs<Category> e)
        {
            CommonUIUtils.BeginInvalidateSafe(DataGrid);
        }
        /// <summary>
        /// The handler is skipped during disposal, but SelectedItemsChanged is still raised.
        /// </summary>
        private void ControlDataGrid_SelectedIndicesChanged(object sender, EventArgs e)
        {
            if (Disposing == false)
                behaviourHandler.OnSelect(sender, e);
            OnSelectedItemsChanged(e);
        }
        private void controlDataGrid_FocusedIndexChanged(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridFocusedIndexChangedEventArgs e)
        {
            // Records the focused item as the folder's last item only when restoring is enabled.
            // Focus set by SelectDefaultItem itself is not recorded.
            if (RestoreLastSelectedItem && !settingDefaultItem)
            {
                FolderColumnsLastItem = controlDataGrid.FocusedItem as TBaseItem;
            }
        }
        protected override void ControlDataGrid_CellNeedImage(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedValueEventArgs e)
        {
            // Cell images, and the cell text, group titles, editing and swipe callbacks below, all
            // go to the behaviour handler. BoundObject is cast to TBaseItem, so the grid must be
            // bound to this control's view.
            e.Value = behaviourHandler.GetCellImage(e.RowIndex, e.Column, (TBaseItem) e.BoundObject);
        }
        private void controlDataGrid_CellNeedText(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedValueEventArgs e)
        {
            e.Value = behaviourHandler.GetCellText(e.RowIndex, e.Column, (TBaseItem) e.BoundObject);
        }
        private void controlDataGrid_NeedGroupTitle(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridNeedGroupTitleEventArgs e)
        {
            behaviourHandler.NeedGroupTitle(sender, e);
        }
        private void controlDataGrid_SavingEditedValue(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridSavingEditedValueEventArgs e)
        {
            behaviourHandler.SavingEditedValue(sender, e);
        }
        private void controlDataGrid_LoadingValueForEdit(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridLoadingValueForEditEventArgs e)
        {
            behaviourHandler.LoadingValueForEdit(sender, e);
        }

        private void ControlDataGrid_RowSwipeStart(object sender, ControlDataGrid.DataGridRowSwipeEventArgs e)
        {
            behaviourHandler.RowSwipeStart(sender, e);
        }

        private void ControlDataGrid_RowSwipeActionPerformed(object sender, ControlDataGrid.DataGridRowSwipeActionEventArgs e)
        {
            behaviourHandler.RowSwipeActionPerformed(sender, e);
        }

        #endregion
        
        #region New Events & overriden members
        
        /// <summary>
        /// Raised by OnFolderChanged only when AfterCreatedView sees a folder other than the one
        /// last announced. Rebuilding the same folder does not raise it.
        /// </summary>
        public event EventHandler<ViewProviderEventArgs> FolderChanged;
        public event EventHandler<EventArgs> SelectedItemsChanged;

        /// <summary>
        /// Fires the OnSelectedItemsChanged
        /// </summary>
        protected virtual void OnSelectedItemsChanged(EventArgs e)
        {
            SelectedItemsChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Gets or sets the Datagrid's first column.
        /// </summary>
        public RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn FirstColumn
        {
            get
            {
                // The pinned column stays at index 0. The controller inserts or removes it and
                // keeps it first after reorders and column refreshes.
                return controller.FirstColumn;
            }
            set
            {
                controller.FirstColumn = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IViewProvider Folder
        {
            get
            {
                return folder;
            }
            set
            {
                // The setter rebuilds the view synchronously; SetFolderAsync is the non-blocking
                // alternative.
                SetFolderInternal(value, true);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Folder FolderNew
        {
            get
            {
                return folderNew;
            }
            set
            {
                folderNew = value;
            }
        }
    
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Folder FolderColumns
        {
            get
            {
                return folderColumns;
            }
            set
            {
                // All three column folders point at the new folder. Both configs are rebuilt from
                // it at once, merged with the default visible columns for single-line and
                // multiline mode.
                folderColumns = folderColumnConfig = folderColumnConfigMultiline = value;
                columnConfig = new ColumnConfig(GetDefaultFolderColumnConfig(false, true), value);
                columnConfigMultiline = new ColumnConfig(GetDefaultFolderColumnConfig(true, true), value);
                // When the saved last item is the focused one, scrolling back to it is skipped
                // only if the focused row is off screen while the end the sort favours is on
                // screen. For example, with first-row sorting, a focused row scrolled away while
                // row 0 is visible gives false. A different focused item always gives true.
                if (RestoreLastSelectedItem)
                {
                    if (Equals(FolderColumnsLastItem, controlDataGrid.FocusedItem as TBaseItem))
                    {
                        SortField[] sortFields = GetCurrentSortFields();
                        if (sortFields.Length > 0 && behaviourHandler.ShouldSelectFirst(sortFields))
                        {
                            FolderColumnsEnsureVisible = controlDataGrid.IsRowVisible(controlDataGrid.FocusedRow) || !controlDataGrid.IsRowVisible(0);
                        }
                        else
                        {
                            FolderColumnsEnsureVisible = controlDataGrid.IsRowVisible(controlDataGrid.FocusedRow) || !controlDataGrid.IsRowVisible(controlDataGrid.LastRow);
                        }
                    }
                    else
                    {
                        FolderColumnsEnsureVisible = true;
                    }
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ViewModifiers ViewModifiers
        {
            get
            {
                // When nothing was set, each read returns a new, empty ViewModifiers that is not
                // stored.
                return viewModifiers ?? new ViewModifiers();
            }
            set
            {
                viewModifiers = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TBaseItem CurrentItem
        {
            get
            {
                // Null whenever no view exists, even if the grid still reports a focused row.
                return itemsView == null ? null : (TBaseItem)controlDataGrid.FocusedItem;
            }
            set
            {
                // Before a data source exists, the item is held for AfterCreatedView.
                if (controlDataGrid.DataSource == null)
                {
                    currentItemAfterCreateView = value;
                }
                else
                {
                    // An item not found in the view (IndexOf below zero) is ignored. Otherwise it
                    // becomes the only selected row, is focused and is scrolled into view.
                    if (value != null)
                    {
                        int index = itemsView.IndexOf(value);
                        if (index >= 0)
                        {
                            controlDataGrid.SelectedRows.Clear();
                            controlDataGrid.FocusedIndex = index;
                            controlDataGrid.SelectedRows.Add(controlDataGrid.FocusedRow);
                            controlDataGrid.EnsureVisible();
                        }
                    }
                    else
                    {
                        controlDataGrid.SelectedRows.Clear();
                        if (controlDataGrid.FocusedItem != null)
                        {
                            controlDataGrid.FocusedRow = -1;
                        }
                    }
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IEnumerable<TBaseItem> SelectedItems
        {
            get
            {
                // Cast is lazy, so the sequence reflects the grid selection at the time it is
                // enumerated.
                return controlDataGrid.SelectedItems.Cast<TBaseItem>();
            }
            set
            {
                // Like CurrentItem, the selection is held until the view exists. It is applied
                // only when no pending current item was set.
                if (controlDataGrid.DataSource == null)
                {
                    selectedItemsAfterCreateView = value;
                }
                else
                {
                    controlDataGrid.SelectedItems = value.Cast<object>();
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IEnumerable<TBaseItem> Items
        {
            get
            {
                // An empty sequence, never null, when no view is bound.
                if (DataGrid.DataSource == null)
                {
                    return Enumerable.Empty<TBaseItem>();
                }
                else
                {
                    return DataGrid.DataSource.Cast<TBaseItem>();
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IEnumerable<TBaseItem> ActiveItems
        {
            get
            {
                // When the focused row is part of the selection, the active items are the whole
                // selection. Otherwise they are only the focused item, or nothing when none is
                // focused. Being an iterator, this runs again on every enumeration.
                if (IsFocusedItemSelected)
                {
                    foreach (TBaseItem current in SelectedItems)
                    {
                        yield return current;
                    }
                }
                else
                {
                    if (CurrentItem != null)
                    {
                        yield return CurrentItem;
                    }
                }
                yield break;
            }
        }

        [Browsable(false)]
        public bool IsFocusedItemSelected
        {
            get
            {
                return controlDataGrid.IsFocusedItemSelected;
            }
        }

        [Browsable(false)]
        public long SelectedItemsCount
        {
            get
            {
                return DataGrid.SelectedItemsCount;
            }
        }

        [Browsable(false)]
        public int ItemsCount
        {
            get
            {
                return DataGrid.ItemsCount;
            }
        }

        [Browsable(true)]
        public int GridRowHeight
        {
            get
            {
                return controlDataGrid.RowHeight;
            }
            set
            {
                controlDataGrid.RowHeight = value;
            }
        }

        [Browsable(true)]
        public ControlDataGrid.ControlDataGrid.GridStyleFormat GridStyle
        {
            get
            {
                return controlDataGrid.GridStyle;
            }
            set
            {
                controlDataGrid.GridStyle = value;
            }
        }

        [Browsable(true)]
        [DefaultValue(true)]
        public bool CacheVisibleItems
        {
            get { return controlDataGrid.CacheVisibleItems; }
            set { controlDataGrid.CacheVisibleItems = value; }
        }

        [Browsable(true)]
        public bool FullRowSelect
        {
            get { return controlDataGrid.FullRowSelect; }
            set { controlDataGrid.FullRowSelect = value; }
        }

        [Browsable(true)]
        public ContextMenuStrip NoDataContextMenuStrip
        {
            get { return controlDataGrid.NoDataContextMenuStrip; }
            set { controlDataGrid.NoDataContextMenuStrip = value; }
        }

        [Browsable(true)]
        public ContextMenuStrip ColumnHeaderContextMenuStrip
        {
            get { return controlDataGrid.ColumnHeaderContextMenuStrip; }
            set { controlDataGrid.ColumnHeaderContextMenuStrip = value; }
        }

        [Browsable(true)]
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

        [Browsable(true)]
        public bool AutomaticallyResizeColumnsToFit
        {
            get { return controlDataGrid.AutomaticallyResizeColumnsToFit; }
            set
            {
                // The value is stored separately because SetMultiline overrides the grid's flag
                // while in multiline mode and needs the caller's choice when it switches back.
                resizeColumnsToFit = value;
                controlDataGrid.AutomaticallyResizeColumnsToFit = value;
            }
        }

        [Browsable(true)]
        public FontStyleEx HighLightedFontStyle
        {
            get { return controlDataGrid.HighlightedFontStyle; }
            set { controlDataGrid.HighlightedFontStyle = value; }
        }

        [Browsable(true)]
        [DefaultValue(false)]
        public bool UseStaticColumnConfig { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string NoItemsText
        {
            get
            {
                return controlDataGrid.NoItemsText;
            }
            set
            {
                // While the text is hidden for loading, a new value goes to the cache so that
                // showNoItemsText later shows the new text rather than the old one.
                if (cachedNoItemsText != null)
                {
                    cachedNoItemsText = value;
                }
                else
                {
                    controlDataGrid.NoItemsText = value;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ColumnDefaultConfigPair ColumnDefaultConfigPair
        {
            get
            {
                return columnDefaultConfigPair;
            }
            set
            {
                // Only a changed pair drops the column configs and rebuilds the view.
                if (!Equals(columnDefaultConfigPair, value))
                {
                    columnDefaultConfigPair = value;
                    ColumnDefaultConfigChanged();
                }
            }
        }
        [Browsable(true)]
        [DefaultValue(false)]
        public bool RestoreLastSelectedItem { get; set; }
        /// <summary>
        /// Public entry point that drops both column configs and rebuilds the view asynchronously
        /// with the current folder.
        /// </summary>
        public void RefreshColumnConfig()
        {
            ColumnDefaultConfigChanged();
        }
        /// <summary>
        /// The empty-list text is cached and cleared so it does not flash while a view loads.
        /// showNoItemsText puts it back. Each of the two does nothing when there is nothing to
        /// move, so repeated calls are harmless.
        /// </summary>
        private void hideNoItemsText()
        {
            if (controlDataGrid.NoItemsText != null)
            {
                cachedNoItemsText = controlDataGrid.NoItemsText;
                controlDataGrid.NoItemsText = null;
            }
        }
        private void showNoItemsText()
        {
            if (cachedNoItemsText != null)
            {
                controlDataGrid.NoItemsText = cachedNoItemsText;
                cachedNoItemsText = null;
            }
        }
        protected void ColumnDefaultConfigChanged()
        {
            // The old view is destroyed before the configs are cleared, so no grid callback reads
            // a half-reset state. The null configs are rebuilt from the defaults or the folder on
            // the next read, which happens when AsyncCreateView reads the sort fields.
            DestroyView();

            columnConfig = null;
            columnConfigMultiline = null;

            AsyncCreateView();
        }

        protected ColumnConfigKind GetFolderColumnDefaultConfig(Folder folder)
        {
            // Folders without a physical data object, and folders of the search-folder account,
            // use the Searching layout. All others, including a null folder, use the Usual layout.
            if (folder != null)
            {
                if (!folder.HasPhysicalDataObject
                    || folder.Account == Program.AccountManager.SearchFolderAccount)
                {
                    return GetActiveColumnDefaultConfigPair(folder).Searching;
                }
            }
            return GetActiveColumnDefaultConfigPair(folder).Usual;
        }
        public ColumnConfig GetDefaultFolderColumnConfig(bool multiline, bool onlyVisibleByDefault)
        {
            // The last argument is inverted: onlyVisibleByDefault=true asks the handler for the
            // default-visible columns only, and false asks for every available column. With
            // UseStaticColumnConfig set, the folder is ignored and the Usual layout of the pair is
            // used.
            return behaviourHandler.GetColumnConfig(GetFolderColumnDefaultConfig(UseStaticColumnConfig ? null : FolderColumns), multiline, !onlyVisibleByDefault);
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ColumnConfig ColumnConfig
        {
            get
            {
                // Lazy build. An explicitly assigned config wins; otherwise the default-visible
                // columns are merged with whatever folderColumnConfig holds.
                if (columnConfig == null)
                {
                    columnConfig = defaultColumnConfig ?? new ColumnConfig(GetDefaultFolderColumnConfig(false, true), folderColumnConfig);
                }
                return columnConfig;
            }
            set
            {
                // Assigning a config detaches it from folder storage. Keeping it as the default
                // lets it survive later rebuilds that null columnConfig.
                folderColumnConfig = null;
                columnConfig = defaultColumnConfig = value;
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ColumnConfig ColumnConfigMultiline
        {
            get
            {
                if (columnConfigMultiline == null)
                {
                    columnConfigMultiline = defaultColumnConfigMultiline ?? new ColumnConfig(GetDefaultFolderColumnConfig(true, true), folderColumnConfigMultiline);
                }
                return columnConfigMultiline;
            }
            set
            {
                folderColumnConfigMultiline = null;
                columnConfigMultiline = defaultColumnConfigMultiline = value;
            }
        }
        [Browsable(false)]
        public ColumnConfig CurrentColumnConfig
        {
            get
            {
                // The grid's MultiLine flag decides which of the two configs is active, so
                // switching mode switches the sort and columns read everywhere else.
                bool multiline = DataGrid.MultiLine;
                return multiline ? ColumnConfigMultiline : ColumnConfig;
            }
        }
        /// <summary>
        /// Hook for derived lists to vary the layout pair per folder; the base ignores the folder.
        /// </summary>
        protected virtual ColumnDefaultConfigPair GetActiveColumnDefaultConfigPair(Folder folder)
        {
            return ColumnDefaultConfigPair;
        }
        public ControlDataGrid.ControlDataGrid DataGrid
        {
            get
            {
                return controlDataGrid;
            }
        }
        [Localizable(true)]
        public string DataGridAccessibleName
        {
            get { return DataGrid.AccessibleName; }
            set { DataGrid.AccessibleName = value; }
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (DesignMode == false)
            {
                // Outside the designer the empty text stays hidden until the first view arrives.
                // The columns are built in check mode, so an unchanged layout is left alone.
                hideNoItemsText();
                controller.RefreshColumns();
            }
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        [SecurityPermission(SecurityAction.InheritanceDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // KeyEventArgs splits keyData into KeyCode and modifiers, so Shift+Delete also matches
            // and passes Shift as the first argument. Returning true marks the key handled, so it
            // is not processed further.
            if (HandleShortcuts)
            {
                KeyEventArgs e = new KeyEventArgs(keyData);

                if (e.KeyCode == Keys.Delete)
                {
                    Delete(e.Shift, false, false);
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Reloads all settings dependent properties.
        /// </summary>
        public void ReloadSettings()
        {
            // The handler reloads first because SetMultiline reads its UseCustomLayout. Both swipe
            // settings default to true when absent.
            behaviourHandler?.ReloadSettings();
            controller.SetMultiline();

            DataGrid.FullLeftRowSwipeToPerfomAction = Program.Settings.GetValue<bool>("AllowLongLeftSwipe", true);
            DataGrid.FullRightRowSwipeToPerfomAction = Program.Settings.GetValue<bool>("AllowLongRightSwipe", true);
        }

        /// <summary>
        /// Recreates view with respect to Groups usability.
        /// </summary>
        public void RefreshGroups()
        {
            // Runs only with grouping on and a view present. The view is rebuilt synchronously
            // inside one grid update, and the focused item and horizontal scroll position are
            // carried over.
            if (DataGrid.UseGroups && itemsView != null)
            {
                object focusedItem = controlDataGrid.FocusedItem;
                int firstVisibleColumn = controlDataGrid.FirstVisibleColumnIndex;

                controlDataGrid.BeginUpdate();
                DestroyView();
                controller.RefreshColumns();
                CreateView();
                if (focusedItem != null)
                {
                    controlDataGrid.FocusedItem = focusedItem;
                    if (controlDataGrid.FocusedRow != -1)
                    {
                        controlDataGrid.SelectedRows.Add(controlDataGrid.FocusedRow);
                    }
                    controlDataGrid.EnsureVisible();
                }
                controlDataGrid.FirstVisibleColumnIndex = firstVisibleColumn;
                controlDataGrid.EndUpdate();
            }
        }

        /// <summary>
        /// Sets the Folder
        /// </summary>
        public void SetFolderAsync(IViewProvider folder)
        {
            // Returns before the new view is built; WaitForSetFolderAsync blocks until the worker
            // has finished building.
            SetFolderInternal(folder, false);
        }

        /// <summary>
        /// Waits for the async folder change to complete
        /// </summary>
        public void WaitForSetFolderAsync()
        {
            // Monitor.Wait releases the lock while sleeping, and the worker pulses after each
            // decrement. This waits only for view construction, not for the UI-thread step that
            // installs the view.
            lock (asyncCreateViewLock)
            {
                while (asyncCreateViewCount > 0)
                {
                    Monitor.Wait(asyncCreateViewLock);
                }
            }
        }
        
        /// <summary>
        /// Suspends the layout logic for the Datagrid control.
        /// </summary>
        public void BeginUpdate()
        {
            // Only the outermost BeginUpdate suspends the grid and resets the deferred flag. For
            // example, Begin, Begin, UpdateItemCount (deferred), End (depth 1, nothing happens),
            // End (depth 0): the grid resumes and one count notification follows.
            if (++updateCounter == 1)
            {
                controlDataGrid.BeginUpdate();
                delayedUpdateItemCount = false;
            }
        }

        /// <summary>
        /// Resumes the layout logic for the ListView control.
        /// </summary>
        public void EndUpdate()
        {
            if (--updateCounter == 0)
            {
                controlDataGrid.EndUpdate();
                if (delayedUpdateItemCount)
                {
                    UpdateItemCount();
                }
            }
        }

        /// <summary>
        /// Selects first row
        /// </summary>
        public void SelectFirst()
        {
            controlDataGrid.SelectFirst();
        }

        /// <summary>
        /// Selects last row
        /// </summary>
        public void SelectLast()
        {
            controlDataGrid.SelectLast();
        }

        /// <summary>
        /// Selects all rows
        /// </summary>
        public void SelectAll()
        {
            controlDataGrid.SelectAll();
        }

        /// <summary>
        /// Selects next item
        /// </summary>
        public void NextItem()
        {
            controlDataGrid.SelectNext();
        }
        
        /// <summary>
        /// Gets next item
        /// </summary>
        public TBaseItem GetNextItem(TBaseItem item)
        {
            // Null when there is no folder, when the item is not in the view, or when it is
            // already last. For example, with 5 items and the item at index 4, index < 4 fails and
            // null is returned.
            if (Folder != null)
            {
                var index = itemsView.IndexOf(item);
                if (index >= 0)
                {
                    if (index < itemsView.Count - 1)
                    {
                        return itemsView[index + 1];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Selects previous item
        /// </summary>
        public void PreviousItem()
        {
            controlDataGrid.SelectPrevious();
        }

        /// <summary>
        /// Gets previous item
        /// </summary>
        public TBaseItem GetPreviousItem(TBaseItem item)
        {
            if (Folder != null)
            {
                var index = itemsView.IndexOf(item);
                // Index 0 (first item) and -1 (not found) both give null.
                if (index > 0)
                {
                    return itemsView[index - 1];
                }
            }
            return null;
        }

        /// <summary>
        /// Gets data object.
        /// </summary>
        /// <returns>Data object with current data or null if there is no data to get</returns>
        private BaseDataObject GetDataObject()
        {               
            // Returns null when nothing is selected. The culture, items and columns are copied now
            // because the HTML form is produced later by the delegate, when a consumer asks for
            // it, and the selection may have changed by then.
            if (SelectedItems.Any())
            {
                var cultureInfo = Thread.CurrentThread.CurrentUICulture;
                var selectedItems = new List<TBaseItem>(SelectedItems);
                var boundItems = new List<object>(controlDataGrid.SelectedItems);
                var columns = new List<ControlDataGrid.DataGridColumn>(controlDataGrid.Columns);
                BaseDataObject result = behaviourHandler.GetDataObject(selectedItems);

                result.SetData(
                    (short)DataFormats.GetFormat(DataFormats.Html).Id,
                    () =>
                    {
                        // The UI culture is switched to the one captured at copy time so exported
                        // headers and values are localized the same way. It is restored in finally
                        // even if export throws.
                        var currentUICulture = Thread.CurrentThread.CurrentUICulture;
                        try
                        {
                            Thread.CurrentThread.CurrentUICulture = cultureInfo;
                            return BaseDataObject.BuildHtmlFragment(
                                controlDataGrid.Export(
                                    boundItems,
                                    columns,
                                    ControlDataGrid.ControlDataGrid.ExportFormat.HtmlClipboard,
                                    true));
                        }
                        finally
                        {
                            Thread.CurrentThread.CurrentUICulture = currentUICulture;
                        }
                    });

                // Drop targets compare this key with their own in UpdateDragDropEffect to detect a
                // drop onto the list the items came from.
                result.SetData("DragAndDropKey", dragAndDropKey);

                return result;
            }
            return null;
        }
        /// <summary>
        /// Copies data to clipboard.
        /// </summary>
        private void CopyOrCutToClipboard(DragDropEffects effect)
        {
            BaseDataObject dataObject = GetDataObject();

            if (dataObject != null)
            {
                // Move marks the clipboard content as a cut, which PasteFromClipboard later turns
                // into clearing the clipboard.
                dataObject.PreferredDropEffect = effect;

                try
                {
                    // ExternalException, for example when another process holds the clipboard, is
                    // swallowed, so the copy silently does not happen.
                    Clipboard.SetDataObject(dataObject);
                }
                catch (ExternalException) { }
            }
        }
        /// <summary>
        /// Copies data to clipboard.
        /// </summary>
        public void CopyToClipboard()
        {
            CopyOrCutToClipboard(DragDropEffects.Copy);
        }

        /// <summary>
        /// Paste data from DataObject
        /// </summary>
        private DragDropEffects PasteFromDataObject(IDataObject dataObject)
        {
            try
            {
                // Each data-object type tries the paste in turn. result keeps Move once any type
                // reports it; otherwise a later non-None effect replaces an earlier one. For
                // example, mail returns Copy and contact returns Move: the result is Move. With
                // mail Move and note Copy, it stays Move.
                if (FolderNew != null)
                {
                    DragDropEffects effect, result = DragDropEffects.None;
                    effect = MailDataObject.PasteFromDataObject(dataObject, FolderNew);
                    result = effect != DragDropEffects.None && result != DragDropEffects.Move ? effect : result;
                    effect = ScheduleDataObject.PasteFromDataObject(dataObject, FolderNew);
                    result = effect != DragDropEffects.None && result != DragDropEffects.Move ? effect : result;
                    effect = ContactDataObject.PasteFromDataObject(dataObject, FolderNew);
                    result = effect != DragDropEffects.None && result != DragDropEffects.Move ? effect : result;
                    effect = NoteDataObject.PasteFromDataObject(dataObject, FolderNew);
                    result = effect != DragDropEffects.None && result != DragDropEffects.Move ? effect : result;
                    effect = MailAttachmentDataObject.PasteFromDataObject(dataObject, FolderNew);
                    result = effect != DragDropEffects.None && result != DragDropEffects.Move ? effect : result;
                    return result;
                }
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                if (ex.InnerException is OperationException oe)
                {
                    RenriVel.Common.UI.MessageBox.Show(oe.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    throw;
                }
            }
            return DragDropEffects.None;
        }

        /// <summary>
        /// Copies data from clipboard and pastes it in current data grid
        /// </summary>
        public void PasteFromClipboard()
        {
            bool clearClipboard = false;
            try
            {
                var dataObject = BaseDataObject.GetClipboardDataObject();
                // Only a paste that reported Move (a cut) clears the clipboard afterwards, so the
                // same cut cannot be pasted twice.
                clearClipboard = PasteFromDataObject(dataObject) == DragDropEffects.Move;
            }
            catch (ExternalException) 
            {
                RenriVel.Common.UI.MessageBox.Show(Resources.UI.Forms.PasteOperationFailed, Resources.UI.Forms.PasteFailed, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (clearClipboard)
            {
                try
                {
                    // A failure to clear the clipboard is ignored; the paste itself already
                    // happened.
                    Clipboard.Clear();
                }
                catch (ExternalException) { }
            }
        }

        /// <summary>
        /// Copies data to clipboard and deletes them from data grid
        /// </summary>
        public void CutToClipboard()
        {
            CopyOrCutToClipboard(DragDropEffects.Move);
        }

        public void ShowColumnsConfigForm()
        {
            bool multiline = DataGrid.MultiLine;
            ColumnConfig currentConfig = CurrentColumnConfig;
            Folder folder = UseStaticColumnConfig ? null : FolderColumns;

            // The form receives the active config, the default-visible config, the full column
            // list, and a function that gives a column's header text from its name.
            using (FormEditColumns form = new FormEditColumns(
                currentConfig,
                GetDefaultFolderColumnConfig(multiline, true),
                GetDefaultFolderColumnConfig(multiline, false),
                (c) => behaviourHandler.CreateDataGridColumn(c.Name).Text))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    if (folder != null)
                    {
                        // With UseStaticColumnConfig set, folder is null and the edited layout is
                        // not saved.
                        currentConfig.SaveToFolder(folder);
                    }
                    // The focused item is saved so a view rebuild caused by the column refresh can
                    // bring focus back.
                    lastFocusedItem = (TBaseItem)DataGrid.FocusedItem;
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
            base.Application_CultureChanged(sender, e);
            // Headers are rebuilt without the equality check because their texts are localized.
            // The view is resorted because localized values may now order differently.
            controller.RefreshColumns(false);
            itemsView?.Resort();
        }
        #endregion
        
        #region Controller events

        private void controller_FieldsChanging(object sender, EventArgs e)
        {
            // The grid is repainted before the column set changes.
            controlDataGrid.Invalidate();
        }
        private void controller_SortFieldChanged(object sender, EventArgs e)
        {
            // A new sort order needs a new view, since the sort is given to
            // behaviourHandler.CreateView.
            refreshColumnConfigWithCheck();
        }
        private void controller_SortFieldChanging(object sender, EventArgs e)
        {
            // Focus and horizontal scroll are saved before the sort changes so AfterCreatedView
            // can restore them after the rebuild.
            saveFocusedItem();
        }
        private void controller_MultilineChanged(object sender, EventArgs e)
        {
            behaviourHandler.OnMultilineChanged();
        }

        #endregion

        #region Sorting

        /// <summary>
        /// Direction used when a config stores SortOrder.None or a sort column is newly chosen;
        /// derived lists override per column.
        /// </summary>
        protected virtual SortOrder GetDefaultSortOrder(string columnName)
        {
            return SortOrder.Ascending;
        }

        protected SortField[] GetCurrentSortFields()
        {
            var columnConfig = CurrentColumnConfig;
            // When the handler has no sort field for the primary column, or that column is null,
            // the list falls back to "id" ascending.
            var firstSortField = behaviourHandler.GetSortField(columnConfig.PrimarySortColumn) ?? new SortField("id", SortField.SortOrder.ASC);
            var firstOrder = columnConfig.PrimarySortOrder;
            // An unset direction on a named column takes the column default. A descending
            // direction reverses the field, and this applies to the "id" fallback as well.
            if (firstOrder == SortOrder.None
                && columnConfig.PrimarySortColumn != null)
            {
                firstOrder = GetDefaultSortOrder(columnConfig.PrimarySortColumn);
            }
            if (firstOrder == SortOrder.Descending)
            {
                firstSortField = firstSortField.ReverseDirection();
            }
            var secondSortField = behaviourHandler.GetSortField(columnConfig.SecondarySortColumn);
            var secondOrder = columnConfig.SecondarySortOrder;
            if (secondOrder == SortOrder.None
                && columnConfig.SecondarySortColumn != null)
            {
                secondOrder = GetDefaultSortOrder(columnConfig.SecondarySortColumn);
            }
            if (secondOrder == SortOrder.Descending)
            {
                // The secondary field may be null because GetSortField can return null, hence the
                // conditional reverse.
                secondSortField = secondSortField?.ReverseDirection();
            }
            // A missing secondary field, or one equal to the primary, yields a single-field array.
            // For example, primary "Date" descending and secondary "Date" descending give one
            // field.
            if (secondSortField == null || Equals(firstSortField, secondSortField))
            {
                return new[] { firstSortField };
            }
            else
            {
                return new[] { firstSortField, secondSortField };
            }
        }
        #endregion

        #region Data source

        private void SetFolderInternal(IViewProvider newFolder, bool synchronous)
        {
            // Acts when the folder object differs or, for the same folder, when its version id
            // changed since binding. For example, bound at version 3 and now reporting 4 triggers
            // a rebuild.
            if (folder != newFolder
                || (folder != null
                    && !Equals(folder.ViewVersionId, viewVersionId)))
            {
                if (folder != null)
                {
                    folder.ViewVersionIdChanged -= Folder_ViewVersionIdChanged;
                }
                try
                {
                    // Saved focus and scroll are reset so a rebuild never tries to restore items
                    // from a previous binding.
                    lastFirstVisibleColumn = -1;
                    lastFocusedItem = null;
                    folder = newFolder;
                    viewVersionId = newFolder?.ViewVersionId;
                    if (newFolder != null)
                    {
                        folder.ViewVersionIdChanged += Folder_ViewVersionIdChanged;
                    }
                    dragAndDropKey = newFolder is Folder ? ((Folder)newFolder).Path : Guid.NewGuid().ToString();
                }
                catch (Exception)
                {
                    // Any failure while switching leaves the control with no folder. viewVersionId
                    // is set to -1 so a later comparison sees it as differing.
                    folder = null;
                    viewVersionId = -1;
                    dragAndDropKey = null;
                }
                // After disposal only the bookkeeping above is done; the grid is not touched.
                if (IsDisposed || Disposing)
                {
                    return;
                }
                BeforeCreateView();
                // A null folder is always handled synchronously. The handler is then notified
                // through OnSelect because nothing can be selected.
                if (synchronous || newFolder == null)
                {
                    CreateView();
                    AfterCreatedView();
                    if (newFolder == null)
                    {
                        behaviourHandler.OnSelect(this, EventArgs.Empty);
                    }
                }
                else
                {
                    AsyncCreateView();
                }
            }
        }

        private void Folder_ViewVersionIdChanged(object sender, EventArgs e)
        {
            // The event may arrive on any thread. The folder bound at event time is captured, and
            // on the UI thread the rebuild runs only if that folder is still bound, so
            // notifications from a replaced folder are dropped.
            var newFolder = folder;
            Marshalling.SafeBeginInvoke(this, new MethodInvoker(() =>
            {
                if (newFolder == folder)
                {
                    SetFolderInternal(folder, false);
                }
            }));
        }

        /// <summary>
        /// Called before folder change
        /// </summary>
        protected virtual void BeforeCreateView()
        {
            // Pending selections from an earlier binding are discarded. Edits in progress are
            // committed while the old data source still exists, then the add-row is cleared, the
            // empty text is hidden and the view is destroyed, in that order.
            selectedItemsAfterCreateView = null;
            currentItemAfterCreateView = null;
            controlDataGrid.SaveChanges();
            controlDataGrid.ClearAddItemRow();
            hideNoItemsText();
            DestroyView();
        }

        /// <summary>
        /// Called after folder change
        /// </summary>
        protected virtual void AfterCreatedView()
        {
            // A real folder switch announces the folder first (which may select a default item)
            // and then applies any pending current item or selection, which override that default.
            if (lastBaseFolder != folder)
            {
                OnFolderChanged(new ViewProviderEventArgs(folder));
                
                lastBaseFolder = folder;
                if (currentItemAfterCreateView != null)
                {
                    CurrentItem = currentItemAfterCreateView;
                }
                else if (selectedItemsAfterCreateView != null)
                {
                    SelectedItems = selectedItemsAfterCreateView;
                }
            }
            else
            {
                // For a rebuild of the same folder, the saved horizontal scroll and focused item
                // come back and are then cleared. When nothing was saved and nothing is focused,
                // the default item is chosen.
                if (lastFirstVisibleColumn >= 0)
                {
                    controlDataGrid.FirstVisibleColumnIndex = lastFirstVisibleColumn;
                    lastFirstVisibleColumn = -1;
                }
                if (lastFocusedItem != null)
                {
                    controlDataGrid.FocusedItem = lastFocusedItem;
                    if (controlDataGrid.FocusedRow != -1)
                    {
                        controlDataGrid.SelectedRows.Add(controlDataGrid.FocusedRow);
                    }
                    controlDataGrid.EnsureVisible();
                    lastFocusedItem = null;
                }
                else if(CurrentItem == null && itemsView != null)
                {
                    SelectDefaultItem();
                }
            }
            // The empty-list text is shown again only after the view is in place.
            showNoItemsText();
        }
        protected virtual void OnFolderChanged(ViewProviderEventArgs args)
        {
            FolderChanged?.Invoke(this, args);
            // With a folder bound and nothing focused after the event handlers ran, a default item
            // is selected.
            if (folder != null && CurrentItem == null)
            {
                SelectDefaultItem();
            }
        }

        /// <summary>
        /// Destroys current view.
        /// </summary>
        private void DestroyView()
        {
            // Pending async work is cancelled first so no worker can install a view after this one
            // is gone. The grid is detached before the view is disposed so it no longer reads a
            // disposed collection.
            CancelAsyncCreateView();

            if (itemsView != null)
            {
                controlDataGrid.SetDataSource<object>(null);
                itemsView.CollectionChanged -= itemsView_CollectionChanged;
                itemsView.Dispose();

                itemsView = null;
            }
        }

        /// <summary>
        /// Creates view from current folder configuration.
        /// </summary>
        private void CreateView()
        {
            // Columns are always rebuilt (no equality check) before binding. Nothing else happens
            // while a view already exists, so callers run DestroyView first.
            controller.RefreshColumns(false);
            if (itemsView == null)
            {
                if (folder != null)
                {
                    var sortFields = GetCurrentSortFields();
                    // CancellationToken.None: this synchronous build cannot be cancelled.
                    itemsView = behaviourHandler.CreateView(folder, this, CancellationToken.None, sortFields.ToArray());
                    if (behaviourHandler != null)
                        controlDataGrid.BindingFontSelectionProperty = behaviourHandler.GetFontSelectionBindingProperty();

                    controlDataGrid.SetDataSource<TBaseItem>(itemsView);

                    itemsView.CollectionChanged += itemsView_CollectionChanged;
                }
                else
                {
                    controlDataGrid.SetDataSource<TBaseItem>(null);
                }

                // The count is published whether a view was built or the grid was emptied.
                UpdateItemCount();
            }
        }

        /// <summary>
        /// Creates view on separate task
        /// </summary>
        private void AsyncCreateView()
        {
            // The caller's stack trace is captured only to attach to a failure raised on the pool
            // thread.
            string debugStackTrace = Environment.StackTrace;
            IViewProvider dataSource = folder;

            lock (asyncCreateViewLock)
            {
                asyncCreateViewTokenSource = new CancellationTokenSource();
                var taskToken = asyncCreateViewTokenSource.Token;
                // The sort fields and both cultures are read on the UI thread and passed to the
                // worker. Pool threads have their own culture, and the config may change before
                // the worker runs.
                var sortFields = GetCurrentSortFields();

                var cc = Thread.CurrentThread.CurrentCulture;
                var cuc = Thread.CurrentThread.CurrentUICulture;

                /**
                Wait for creation of old view is terminated before creating new view
                otherwise it could throw a cross-thread exception when two collections try to attach events for the same folder.
                **/
                if (dataSource != null)
                {
                    // The counter rises only when a folder exists, matching the decrement in the
                    // worker's finally, which also runs only in that case.
                    asyncCreateViewCount++;
                }
                ThreadPool.QueueUserWorkItem((s) =>
                {
                    Thread.CurrentThread.CurrentCulture = cc;
                    Thread.CurrentThread.CurrentUICulture = cuc;
                    ICollectionView<TBaseItem> newItemsView = null;
                    if (dataSource != null)
                    {
                        try
                        {
                            // A cancellation that arrived before the build starts skips the build.
                            // The finally block still decrements and pulses.
                            if (taskToken.IsCancellationRequested)
                            {
                                /** Task is canceled. Don't waste our resources and cancel folder opening **/
                                return;
                            }
                            try
                            {
                                newItemsView = behaviourHandler.CreateView(dataSource, this, taskToken, sortFields.ToArray());
                            }
                            catch (Exception exc)
                            {
                                // Diagnostics are attached to the exception before it is rethrown
                                // out of the work item.
                                exc.Data.Add("AsyncCreateViewStackTrace", debugStackTrace);
                                exc.Data.Add("asyncCreateViewCount", asyncCreateViewCount);
                                exc.Data.Add("IsDisposed", IsDisposed);
                                throw;
                            }
                        }
                        finally
                        {
                            lock (asyncCreateViewLock)
                            {
                                asyncCreateViewCount--;
                                Monitor.Pulse(asyncCreateViewLock);
                            }
                        }
                    }
                    lock (asyncCreateViewLock)
                    {
                        Marshalling.SafeBeginInvoke(this, new MethodInvoker(() =>
                        {
                            lock (asyncCreateViewLock)
                            {
                                // On the UI thread, a creation cancelled meanwhile disposes the
                                // view it built and stops. Otherwise the token source is cleared,
                                // marking that nothing is pending any more.
                                if (taskToken.IsCancellationRequested)
                                {
                                    /** Task is canceled. Don't waste our resources and cancel folder opening **/
                                    if (newItemsView != null)
                                    {
                                        newItemsView.Dispose();
                                    }
                                    return;
                                }
                                asyncCreateViewTokenSource = null;
                            }
                            // The columns are rebuilt before binding, as in CreateView. A null
                            // view (no folder) empties the grid.
                            controller.RefreshColumns(false);
                            if (newItemsView != null)
                            {
                                itemsView = newItemsView;
                                if (behaviourHandler != null)
                                    controlDataGrid.BindingFontSelectionProperty = behaviourHandler.GetFontSelectionBindingProperty();
                                controlDataGrid.SetDataSource<TBaseItem>(itemsView);
                                itemsView.CollectionChanged += itemsView_CollectionChanged;
                            }
                            else
                            {
                                controlDataGrid.SetDataSource<TBaseItem>(null);
                            }
                            // Horizontal scroll resets for this data source change. Sort-driven
                            // paths turn the reset off before calling here.
                            controlDataGrid.ResetHorizontalScrollbarOnDataSourceChange = true;
                            UpdateItemCount();
                            // The loading indicator and its delay timer stop before
                            // AfterCreatedView restores focus or selection.
                            controlWaiting1.Visible = false;
                            timerCreateView.Enabled = false;
                            AfterCreatedView();
                        }));
                    }
                });
            }
            // The timer is armed after queuing. If creation is still pending when it ticks, the
            // loading indicator appears; fast loads never show it.
            timerCreateView.Enabled = true;
        }

        private void CancelAsyncCreateView()
        {
            lock (asyncCreateViewLock)
            {
                /** Cancel async task if runs **/
                if (asyncCreateViewTokenSource != null)
                {
                    // Clearing the source tells the timer and refreshColumnConfigWithCheck that
                    // nothing is pending. A worker still running sees the cancelled token and
                    // discards its result.
                    asyncCreateViewTokenSource.Cancel();
                    timerCreateView.Enabled = false;
                    controlWaiting1.Visible = false;
                    asyncCreateViewTokenSource = null;
                }
            }
        }

        protected override void timerCreateView_Tick(object sender, EventArgs e)
        {
            lock (asyncCreateViewLock)
            {
                // Shows the indicator only while a creation is pending, and turns the timer off so
                // this happens once.
                if (asyncCreateViewTokenSource != null)
                {
                    controlWaiting1.Visible = true;
                    timerCreateView.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Fires collection changed event
        /// </summary>
        public event EventHandler<NotifyCollectionChangedEventArgs<TBaseItem>> CollectionChanged;

        /// <summary>
        /// Fires collection changed event
        /// </summary>
        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs<TBaseItem> e)
        {
            // Only adds and removes change the published count. Other actions are forwarded
            // without recounting.
            if (e.Action == NotifyCollectionChangedAction.Add
                || e.Action == NotifyCollectionChangedAction.Remove)
            {
                UpdateItemCount();
            }
            CollectionChanged?.Invoke(this, e);
        }

        private void itemsView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<TBaseItem> e)
        {
            OnCollectionChanged(e);
        }
        #endregion

        #region Helpers

        protected void ResetMultiline()
        {
            controller.SetMultiline();
        }

        protected void SelectDefaultItem()
        {
            // While the flag is set, the focus-change handler does not overwrite the remembered
            // last item. The method needs a bound view because it reads itemsView.Count.
            settingDefaultItem = true;
            // For an empty view the handler is told that nothing is selected. The method still
            // continues, so SelectFirst or SelectLast runs on the empty grid.
            if (itemsView.Count == 0)
            {
                behaviourHandler.OnSelect(this, EventArgs.Empty);
            }
            if (RestoreLastSelectedItem)
            {
                controlDataGrid.FocusedItem = FolderColumnsLastItem;
            }
            
            var sort = GetCurrentSortFields();
            // When the remembered item is present, it becomes the only selection. The end the sort
            // favours (row 0 when ShouldSelectFirst, otherwise the last row) is scrolled into view
            // first, then the focused row if FolderColumnsEnsureVisible allows it.
            if (controlDataGrid.FocusedItem != null)
            {
                controlDataGrid.SelectedItems = new[] { controlDataGrid.FocusedItem };

                if (sort.Length > 0 && behaviourHandler.ShouldSelectFirst(sort))
                {
                    controlDataGrid.EnsureVisibleRow(0);
                }
                else
                {
                    controlDataGrid.EnsureVisibleRow(controlDataGrid.LastRow);
                }

                if (FolderColumnsEnsureVisible)
                {
                    controlDataGrid.EnsureVisible();
                }
            }
            else if (sort.Length > 0 && behaviourHandler.ShouldSelectFirst(sort))
            {
                SelectFirst();
            }
            else
            {
                SelectLast();
            }
            settingDefaultItem = false;
        }

        /// <summary>
        /// Gets the number of unread and total items.
        /// </summary>
        public virtual void GetItemsCount(out int unread, out int total)
        {
            // -1 means the unread count is unknown at this level; derived lists override. The
            // total is 0 when no view exists.
            unread = -1;
            total = itemsView == null ? 0 : itemsView.Count;
        }

        /// <summary>
        /// Updates item count
        /// </summary>
        protected void UpdateItemCount()
        {
            // Inside BeginUpdate/EndUpdate only a flag is set, and the outermost EndUpdate
            // publishes one notification.
            if (updateCounter == 0)
            {
                GetItemsCount(out int unread, out int total);
                OnItemsCountChanged(new ItemsCountChangedEventArgs(unread, total));
            }
            else
            {
                delayedUpdateItemCount = true;
            }
        }
        
        /// <summary>
        /// Fires the OnItemsCountChanged
        /// </summary>
        public event EventHandler<ItemsCountChangedEventArgs> ItemsCountChanged;

        /// <summary>
        /// Fires the OnItemsCountChanged
        /// </summary>
        protected virtual void OnItemsCountChanged(ItemsCountChangedEventArgs e)
        {
            ItemsCountChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Refresh column config. Call only when necessary
        /// </summary>
        private void refreshColumnConfigWithCheck()
        {
            // With a view bound, it is rebuilt directly.
            if(itemsView != null)
            {
                RefreshColumnConfig();
            }
            else
            {
                /** Called even when the itemsView is null. We have to call it - after AsyncCreateView finish it refreshes column by itself **/
                lock (asyncCreateViewLock)
                {
                    if (asyncCreateViewTokenSource != null)
                    {
                        RefreshColumnConfig();
                    }
                }
            }
        }

        private void saveFocusedItem()
        {
            // Read by AfterCreatedView when the same folder's view comes back.
            lastFocusedItem = (TBaseItem)DataGrid.FocusedItem;
            lastFirstVisibleColumn = DataGrid.FirstVisibleColumnIndex;
        }

        /// <summary>
        /// Invokes the specified delegate in main thread.
        /// </summary>
        /// <param name="methodDelegate">The method delegate.</param>
        /// <param name="parameters">The parameters.</param>
        void IUIDispatcher.Dispatch(Delegate methodDelegate, params object[] parameters)
        {
            // Posts asynchronously to the UI thread and wraps the delegate in
            // BeginUpdate/EndUpdate, so count notifications it causes are merged into one.
            // DynamicInvoke wraps exceptions from the delegate in TargetInvocationException.
            Marshalling.SafeBeginInvoke(this, new MethodInvoker(() =>
            {
                BeginUpdate();
                methodDelegate.DynamicInvoke(parameters);
                EndUpdate();
            }));
        }

        /// <summary>
        /// Determines whether the calling thread does not require the use of Invoke() to communicate with the source UI control.
        /// </summary>
        bool IUIDispatcher.CheckAccess()
        {
            // True when the caller is already on the control's thread.
            return !Marshalling.SafeInvokeRequired(this);
        }
        #endregion

        /// <summary>
        /// Base item that handles specified control in controlItemListGeneric
        /// </summary>
        protected abstract partial class ItemBehaviour
        {
            /// <summary>
            /// Creates the view.
            /// </summary>
            /// <param name="viewProvider">View Provider</param>
            /// <param name="dispatcher">The dispatcher.</param>
            /// <param name="cancellationToken">Cancellation token</param>
            /// <param name="sortFields">Sort fields to use in view</param>
            public abstract ICollectionView<TBaseItem> CreateView(IViewProvider viewProvider, IUIDispatcher dispatcher, CancellationToken cancellationToken, params SortField[] sortFields);

            /// <summary>
            /// Gets sort field for specified columnName
            /// </summary>
            /// <param name="columnName"></param>
            /// <returns>Sort field for this column. In some item types it can be null!</returns>
            public abstract SortField GetSortField(string columnName);

            /// <summary>
            /// Gets the text data source for a grid cell.
            /// </summary>
            public abstract string GetCellText(int rowIndex, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn column, TBaseItem boundObject);

            /// <summary>
            /// Gets the image data source for a grid cell.
            /// </summary>
            public abstract Image GetCellImage(int rowIndex, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn column, TBaseItem boundObject);

            /// <summary>
            /// Gets the font selection binding property
            /// </summary>
            public abstract string GetFontSelectionBindingProperty();

            /// <summary>
            /// Gets the column config for a specified configuration
            /// </summary>
            public abstract ColumnConfig GetColumnConfig(ColumnConfigKind kind, bool multiline, bool all);

            /// <summary>
            /// Called by RefreshColumns once per configured ColumnItem. ShowColumnsConfigForm also
            /// calls it to obtain header text for a column name.
            /// </summary>
            public abstract RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn CreateDataGridColumn(string name);

            /// <summary>
            /// Gets the display data for drag and drop operations
            /// </summary>
            /// <param name="items">Items for list</param>
            public abstract BaseDataObject GetDataObject(IEnumerable<TBaseItem> items);

            /// <summary>
            /// Gets item type for categories
            /// </summary>
            public abstract ItemType CategoryParentType { get; }

            /// <summary>
            /// Gets item to add
            /// </summary>
            public abstract object OnNeedItemToAdd();

            /// <summary>
            /// Gets the added item.
            /// </summary>
            public abstract object OnAddingNewItem(object itemToAdd);

            /// <summary>
            /// Gets value if select first item when sort changes.
            /// </summary>
            public virtual bool ShouldSelectFirst(SortField[] sortField)
            {
                // The default true makes lists open at the first row and SelectDefaultItem scroll
                // to row 0.
                return true;
            }

            /// <summary>
            /// Handles open action for data grid
            /// </summary>
            public virtual void OnOpen(object sender, EventArgs e)
            {

            }

            /// <summary>
            /// Handles select all action s for data grid.
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            public virtual void OnSelect(object sender, EventArgs e)
            {
            }

            /// <summary>
            /// Handles key down action for data grid.
            /// </summary>
            public virtual void OnKeyDown(object sender, KeyEventArgs e)
            {
            }

            /// <summary>
            /// Called when items are refreshed in DataGridView.
            /// </summary>
            public virtual void OnRefreshItems(object sender, NotifyCollectionChangedEventArgs<TBaseItem> e)
            {
            }

            /// <summary>
            /// Gets whether custom layout should be used
            /// </summary>
            public virtual bool UseCustomLayout => false;

            public virtual void OnNeedMasterDetailDataSource(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridNeedMasterDetailDataSourceEventArgs e)
            {
            }

            public virtual void OnUseGroupsChanged(bool useGroups)
            {

            }

            public virtual void OnSetPropertyError(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridSetPropertyErrorHandlerEventArgs e)
            {

            }

            public virtual void NeedGroupTitle(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridNeedGroupTitleEventArgs e)
            {

            }

            public virtual void SavingEditedValue(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridSavingEditedValueEventArgs e)
            {

            }

            public virtual void LoadingValueForEdit(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridLoadingValueForEditEventArgs e)
            {
                
            }

            public virtual void OnValueChanging(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridValueChangingEventArgs e)
            {
                
            }

            public virtual void OnValueChanged(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridValueChangedEventArgs e)
            {
            }

            public virtual void RowSwipeStart(object sender, ControlDataGrid.DataGridRowSwipeEventArgs e)
            {
                // The default gives only a left swipe over a bound row an action (delete). Right
                // swipes get none unless a derived handler overrides this.
                if (e.SwipeDirection == ControlDataGrid.ControlDataGrid.RowSwipeDirection.Left && e.BoundObject != null)
                {
                    SetSwipe(sender, e, RowSwipeAction.Delete);
                }
            }

            public virtual void RowSwipeActionPerformed(object sender, ControlDataGrid.DataGridRowSwipeActionEventArgs e)
            {
            }

            /// <summary>
            /// Reloads all settings dependent properties.
            /// </summary>
            public virtual void ReloadSettings()
            {

            }

            public virtual void Scale()
            {

            }
          
            public virtual void OnMultilineChanged()
            {
              
            }

            protected void SetSwipe(object sender, ControlDataGrid.DataGridRowSwipeEventArgs e, RowSwipeAction action, object value = null)
            {
                // The 20×20 icon size is scaled to the sending control's DPI. A sender that is not
                // a Control is passed to ScaleUtils as null.
                var size = ScaleUtils.Scale(sender as Control, new Size(20, 20));

                // Delete has its own background colors and a trash icon. Every other action shares
                // one background color and picks its icon below.
                if (action == RowSwipeAction.Delete)
                {
                    e.BackColor = Color.FromArgb(255, 1, 60);
                    e.BackColorHover = Color.FromArgb(255, 110, 94);
                    e.Image = (Image)MultiResImageResources.Trash.GetSuitableImageForSize(size, true);
                }
                else
                {
                    e.BackColor = Color.FromArgb(245, 166, 35);
                    e.BackColorHover = Color.FromArgb(255, 110, 94);

                    switch (action)
                    {
                        case RowSwipeAction.Flag:
                            // Flag shows the crossed flag icon only when value is boolean true.
                            // Actions not listed in the switch get colors but no image.
                            e.Image = (Image)(true.Equals(value) ? MultiResImageResources.Flag2Cross : MultiResImageResources.Flag2)
                                .GetSuitableImageForSize(size, true);
                            break;
                        case RowSwipeAction.MarkAsCompleted:
                            e.Image = (Image)MultiResImageResources.Task.GetSuitableImageForSize(size, true);
                            break;
                        case RowSwipeAction.Archive:
                            e.Image = (Image)MultiResImageResources.Archive.GetSuitableImageForSize(size, true);
                            break;
                        case RowSwipeAction.MarkAsRead:
                            e.Image = (Image)MultiResImageResources.Read.GetSuitableImageForSize(size, true);
                            break;
                        case RowSwipeAction.MarkAsUnread:
                            e.Image = (Image)MultiResImageResources.Unread.GetSuitableImageForSize(size, true);
                            break;
                        case RowSwipeAction.MoveToJunk:
                            e.Image = (Image)MultiResImageResources.Junk.GetSuitableImageForSize(size, true);
                            break;
                        case RowSwipeAction.Forward:
                            e.Image = (Image)MultiResImageResources.Forward.GetSuitableImageForSize(size, true);
                            break;
                        case RowSwipeAction.Snooze:
                            e.Image = (Image)MultiResImageResources.FolderSnooze.GetSuitableImageForSize(size, true);
                            break;
                    }
                }

                // The chosen action is carried on the event so RowSwipeActionPerformed can tell
                // which one fired.
                e.ActionTag = action;
            }
        }

        /// <summary>
        /// Handles logic relative to ListView and all it's data.
        /// </summary>
        private class ListViewController
        {
            #region Constructor
            public ListViewController(controlItemListGeneric<TBaseItem, TBaseItemCollection> itemList)
            {
                this.itemList = itemList;
                // The multiline line height is the rendered height of one space in the grid font,
                // measured once here.
                this.itemList.controlDataGrid.MultilineLineHeight = TextRenderer.MeasureText(" ", this.itemList.controlDataGrid.Font, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPrefix).Height;

                itemList.Resize += controller_Resize;
                itemList.controlDataGrid.ColumnReordered += controlDataGrid_ColumnReordered;
                itemList.controlDataGrid.ColumnResized += controlDataGrid_ColumnResized;
                itemList.controlDataGrid.SortChanged += controlDataGrid_SortChanged;
                itemList.controlDataGrid.SortChanging += controlDataGrid_SortChanging;
                itemList.controlDataGrid.NeedSortOrder += controlDataGrid_NeedSortOrder;
                itemList.controlDataGrid.NeedItemToAdd += controlDataGrid_NeedItemToAdd;
                itemList.controlDataGrid.AddingNewItem += controlDataGrid_AddingNewItem;
                itemList.controlDataGrid.ValueChanging += controlDataGrid_ValueChanging;
                itemList.controlDataGrid.ValueChanged += controlDataGrid_ValueChanged;

                // The initial multiline check runs with no handler yet, so it normally leaves
                // single-line mode in place.
                SetMultiline();
            }

            private void controlDataGrid_ValueChanging(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridValueChangingEventArgs e)
            {
                itemList.behaviourHandler.OnValueChanging(this, e);
            }

            private void controlDataGrid_ValueChanged(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridValueChangedEventArgs e)
            {
                itemList.behaviourHandler.OnValueChanged(this, e);
            }

            private void controlDataGrid_AddingNewItem(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridAddingNewItemEventArgs e)
            {
                // Only OperationException is turned into a message box and FailedToAdd, which
                // tells the grid the new row was not added. Other exceptions propagate.
                try
                {
                    e.AddedItem = itemList.behaviourHandler.OnAddingNewItem(e.ItemToAdd);
                }
                catch (OperationException ex)
                {
                    RenriVel.Common.UI.MessageBox.Show(itemList, string.Format(Resources.UI.Controls_base.AddItemFailedWithError, ex.Message), Resources.UI.Controls_base.TransferErrorOccurred, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.FailedToAdd = true;
                }
            }

            private void controlDataGrid_NeedItemToAdd(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridNeedItemToAddEventArgs e)
            {
                e.Item = itemList.behaviourHandler.OnNeedItemToAdd();
            }

            private void controlDataGrid_SortChanging(object sender, EventArgs e)
            {
                // Relayed so the list saves focus and scroll before the grid re-sorts.
                SortFieldChanging?.Invoke(this, EventArgs.Empty);
            }

            private void controlDataGrid_SortChanged(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridSortChangedEventArgs e)
            {
                ((ControlDataGrid.ControlDataGrid)sender).ResetHorizontalScrollbarOnDataSourceChange = false;
                if (e.NewSortColumn != null)
                {
                    ColumnItem newItem = (ColumnItem)e.NewSortColumn.Tag;
                    // A different column goes through setSortOrder(name), which also resets the
                    // direction to the column default. The same column with a new direction only
                    // changes the direction. During RefreshColumns the change is not saved,
                    // because it came from the config itself.
                    if (sortColumn == null || sortColumn.Name != newItem.Name)
                    {
                        itemList.setSortOrder((sortColumn = newItem).Name, true, !refreshingColumns);
                    }
                    else if (sortOrder != e.NewSortOrder)
                    {
                        sortOrder = e.NewSortOrder;
                        itemList.setSortOrder(e.NewSortOrder, true, !refreshingColumns);
                    }
                    // SortFieldChanged fires for every non-null new sort column, even when the
                    // config was already equal.
                    SortFieldChanged?.Invoke(this, EventArgs.Empty);
                }
            }

            private void controlDataGrid_NeedSortOrder(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridNeedSortOrderEventArgs e)
            {
                if (e.NewSortColumn != null)
                {
                    // Clicking the pinned first column keeps the previous sort column and
                    // direction.
                    if (Equals(e.NewSortColumn, FirstColumn))
                    {
                        e.NewSortColumn = e.OldSortColumn;
                        e.NewSortOrder = e.OldSortOrder;
                    }
                    else if (!Equals(e.NewSortColumn, e.OldSortColumn))
                    {
                        if (defaultColumnConfig != null)
                        {
                            e.NewSortOrder = defaultColumnConfig.PrimarySortOrder;
                        }
                        else
                        {
                            e.NewSortOrder = SortOrder.Ascending;
                        }
                    }
                }
            }

            private void controlDataGrid_ColumnResized(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumnResizedEventArgs e)
            {
                foreach (ControlDataGrid.DataGridColumn column in ((ControlDataGrid.ControlDataGrid)sender).Columns)
                {
                    ColumnItem c;

                    // Only columns tagged with a ColumnItem are matched, by name. An entry whose
                    // width changed is replaced by a new ColumnItem and the grid column is
                    // re-tagged, then the search stops for that column.
                    if ((c = column.Tag as ColumnItem) != null)
                    {
                        for (int i = 0; i < columnConfig.Columns.Length; i++)
                        {
                            if (columnConfig.Columns[i].Name == c.Name
                                && columnConfig.Columns[i].Width != column.Width)
                            {
                                column.Tag = columnConfig.Columns[i] = new ColumnItem(c.Name, column.Width);
                                break;
                            }
                        }
                    }
                }

                // The whole config is saved to the column folder after every resize.
                if (itemList.FolderColumns != null)
                {
                    columnConfig.SaveToFolder(itemList.FolderColumns);
                }
            }

            private void controlDataGrid_ColumnReordered(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumnReorderedEventArgs e)
            {
                // The pinned column cannot be moved: it is taken out and put back at index 0.
                if (Equals(e.Column, FirstColumn))
                {
                    itemList.controlDataGrid.BeginUpdate();
                    itemList.controlDataGrid.Columns.Remove(FirstColumn);
                    itemList.controlDataGrid.Columns.Insert(0, FirstColumn);
                    itemList.controlDataGrid.EndUpdate();
                }
                else
                {
                    if (FirstColumn != null)
                    {
                        // Another column dropped in front of the pinned one is moved to index 1.
                        // When only the pinned column remains after removal, Add also lands it at
                        // index 1.
                        if (e.NewDisplayIndex == 0)
                        {
                            itemList.controlDataGrid.BeginUpdate();
                            itemList.controlDataGrid.Columns.Remove(e.Column);
                            if (itemList.controlDataGrid.Columns.Count > 1)
                            {
                                itemList.controlDataGrid.Columns.Insert(1, e.Column);
                            }
                            else
                            {
                                itemList.controlDataGrid.Columns.Add(e.Column);
                            }
                            itemList.controlDataGrid.EndUpdate();
                        }
                    }

                    // The config's column order is rebuilt from the grid order. OfType drops
                    // columns without a ColumnItem tag, such as a pinned column added from
                    // outside.
                    if (e.NewDisplayIndex != e.OldDisplayIndex)
                    {
                        columnConfig.Columns =
                            itemList.controlDataGrid.Columns.Select(c => c.Tag).OfType<ColumnItem>().ToArray();

                        if (itemList.FolderColumns != null)
                        {
                            columnConfig.SaveToFolder(itemList.FolderColumns);
                        }
                    }
                }
            }

            private void controller_Resize(object sender, EventArgs e)
            {
                try
                {
                    // The window size may influence the handler's UseCustomLayout, so every resize
                    // re-checks it. An ObjectDisposedException is ignored only while the
                    // application shuts down.
                    SetMultiline();
                }
                catch (ObjectDisposedException) when (Marshalling.ShuttingDown)
                {

                }
            }

            /// <summary>
            /// Sets the multiline mode according to current behaviour handler.
            /// </summary>
            public void SetMultiline()
            {
                var useCustomLayout = itemList.behaviourHandler?.UseCustomLayout ?? false;
                // Nothing changes unless the layout flag differs from the grid's current mode.
                if (useCustomLayout != itemList.controlDataGrid.MultiLine)
                {
                    itemList.controlDataGrid.MultiLine = useCustomLayout;
                    // Multiline always auto-resizes columns; single-line returns to the caller's
                    // stored choice. Editing follows MultilineEditable or Editable for the new
                    // mode.
                    itemList.controlDataGrid.AutomaticallyResizeColumnsToFit = useCustomLayout || itemList.resizeColumnsToFit;
                    itemList.controlDataGrid.EditableMode = useCustomLayout ? (itemList.MultilineEditable ? ControlDataGrid.ControlDataGrid.EditableModeType.All : ControlDataGrid.ControlDataGrid.EditableModeType.Nothing) : (itemList.Editable ? ControlDataGrid.ControlDataGrid.EditableModeType.All : ControlDataGrid.ControlDataGrid.EditableModeType.Nothing);

                    // Switching mode switches CurrentColumnConfig, so the columns must be rebuilt
                    // before listeners learn about the change.
                    RefreshColumns();

                    MultilineChanged?.Invoke(this, EventArgs.Empty);
                }
            }
            #endregion
            #region Events
            public event EventHandler<EventArgs> SortFieldChanged;
            public event EventHandler<EventArgs> SortFieldChanging;
            public event EventHandler<EventArgs> FieldsChanging;

            #endregion
            #region Properties

            private readonly controlItemListGeneric<TBaseItem, TBaseItemCollection> itemList;
            /// <summary>
            /// Snapshot of CurrentColumnConfig taken at the last refresh. It is null when no folder
            /// is bound, and resize and reorder handlers edit it in place.
            /// </summary>
            private ColumnConfig columnConfig;
            /// <summary>
            /// The full default layout for the folder. It supplies the starting direction when the
            /// user picks a new sort column.
            /// </summary>
            private ColumnConfig defaultColumnConfig;
            /// <summary>
            /// Primary sort column and direction as last applied from the config. SortChanged
            /// compares against them to see what the user changed.
            /// </summary>
            private ColumnItem sortColumn;
            private SortOrder sortOrder;
            private RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn firstColumn;
            /// <summary>
            /// True during RefreshColumns, so sort events raised by SetSort are not saved back to
            /// the folder.
            /// </summary>
            private bool refreshingColumns;
            public event EventHandler<System.EventArgs> MultilineChanged;

            public RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn FirstColumn
            {
                get
                {
                    return firstColumn;
                }
                set
                {
                    // Setting null removes the current pinned column from the grid; a non-null
                    // value is inserted at index 0.
                    if (!Equals(firstColumn, value))
                    {
                        if (value != null)
                        {
                            itemList.controlDataGrid.Columns.Insert(0, value);
                        }
                        else
                        {
                            itemList.controlDataGrid.Columns.Remove(firstColumn);
                        }
                        firstColumn = value;
                    }
                }
            }

            #endregion

            #region Methods

            /// <summary>
            /// Resets all columns
            /// </summary>
            public void RefreshColumns()
            {
                // Check mode: grid columns are replaced only when the layout or sort actually
                // differs.
                RefreshColumns(true);
            }

            /// <summary>
            /// Resets all columns
            /// </summary>
            public void RefreshColumns(bool checkMode)
            {
                refreshingColumns = true;
                itemList.controlDataGrid.BeginUpdate();
                sortColumn = null;
                var multiline = itemList.controlDataGrid.MultiLine;
                // With no folder the config is null and every column is cleared. A pinned column
                // is still re-added at the end.
                var config = itemList.Folder == null ? null : itemList.CurrentColumnConfig;
                columnConfig = config;
                defaultColumnConfig = itemList.Folder == null ? null : itemList.GetDefaultFolderColumnConfig(multiline, false);
                FieldsChanging?.Invoke(this, EventArgs.Empty);

                if (columnConfig == null)
                {
                    itemList.controlDataGrid.Columns.Clear();
                }
                else
                {
                    ControlDataGrid.DataGridColumn sortField = null;
                    SortOrder sortOrder = SortOrder.None;
                    List<ControlDataGrid.DataGridColumn> columns = new List<ControlDataGrid.DataGridColumn>();

                    foreach (ColumnItem column in columnConfig.Columns)
                    {
                        ControlDataGrid.DataGridColumn dataGridColumn = itemList.behaviourHandler.CreateDataGridColumn(column.Name);
                        // Stored widths apply only to columns without a fixed width. Each column
                        // is tagged with its ColumnItem so resize and reorder handlers can map it
                        // back to the config.
                        if (!dataGridColumn.UseFixedWidth)
                        {
                            dataGridColumn.PreferredWidth = dataGridColumn.Width = column.Width;
                        }

                        dataGridColumn.Tag = column;
                        columns.Add(dataGridColumn);

                        // The primary sort column is recognised by name. Its stored direction is
                        // also recorded in the controller's sortOrder field.
                        if (column.Name == columnConfig.PrimarySortColumn)
                        {
                            sortColumn = column;
                            sortField = dataGridColumn;
                            sortOrder = this.sortOrder = columnConfig.PrimarySortOrder;
                        }
                    }

                    // An unset direction on a found sort column takes the column default.
                    if (sortOrder == SortOrder.None
                        && sortField != null)
                    {
                        sortOrder = itemList.GetDefaultSortOrder(sortField.Name);
                    }

                    bool recreateColumns = false;

                    if (checkMode)
                    {
                        // In check mode the grid is rebuilt when the column count differs, when
                        // any column differs by position, when neither side has a sort column, or
                        // when the sort column or direction differs. For example, the same three
                        // columns sorted the same way leave the grid untouched.
                        if (columns.Count != itemList.controlDataGrid.Columns.Count)
                        {
                            recreateColumns = true;
                        }
                        else
                        {
                            if (columns.Where((t, i) => !t.Equals(itemList.controlDataGrid.Columns[i])).Any())
                            {
                                recreateColumns = true;
                            }

                            if (sortField == null && itemList.DataGrid.SortColumn == null)
                            {
                                recreateColumns = true;
                            }
                            else if (!Equals(sortField, itemList.DataGrid.SortColumn) || sortOrder != itemList.DataGrid.SortOrder)
                            {
                                recreateColumns = true;
                            }
                        }
                    }
                    else
                    {
                        recreateColumns = true;
                    }

                    if (recreateColumns)
                    {
                        // Rebuilding replaces all columns and then either applies the sort (which
                        // may raise SortChanged) or clears the sort column.
                        itemList.controlDataGrid.Columns.Clear();
                        foreach (ControlDataGrid.DataGridColumn c in columns)
                        {
                            itemList.controlDataGrid.Columns.Add(c);
                        }
                        if (sortField != null)
                        {
                            itemList.controlDataGrid.SetSort(sortField, sortOrder);
                        }
                        else
                        {
                            itemList.controlDataGrid.SortColumn = null;
                        }
                    }
                }
                // The pinned column is restored at index 0 whenever a clear or rebuild removed it.
                if (FirstColumn != null && !itemList.controlDataGrid.Columns.Contains(FirstColumn))
                {
                    itemList.controlDataGrid.Columns.Insert(0, FirstColumn);
                }
                // Multiline row content is laid out again, because its field positions depend on
                // the column set.
                itemList.controlDataGrid.ForceMultilineContentPositionRefresh();
                itemList.controlDataGrid.EndUpdate();
                refreshingColumns = false;
            }

            #endregion
        }
    }
}
