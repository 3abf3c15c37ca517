/*
 * Hosts a task list with an optional detail pane to its right, a splitter between them, and a
 * header whose four filter buttons pick a task filter type. Main-form commands, searches and
 * folder changes come in through the interface methods and mostly pass straight to controlTasks1,
 * while the list's selection, count and folder events are raised again to the main form.
 * SetFolderAndFilterByType builds the shown provider in layers from the cached unfiltered
 * provider: the checked filter type's query, then the main form's active filter query, then the
 * custom filter. The splitter position is saved in 96-DPI units, and a counter stops the code's
 * own moves from being saved again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Controls.SplitterEx;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Filter;
using static RenriVel.Storage.Data.KeyValueStore;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.UI.CommandPalette;
using RenriVel.IM;
using RenriVel.UI.Categories;
using RenriVel.UI.Controls.Tasks;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Forms;
using RenriVel.UI.Tasks;
using RenriVel.Common.UI.Themes;
using RenriVel.Storage.Query;
using RenriVel.Storage.Application.Task;
using ScheduleItem = RenriVel.Storage.Application.Schedule.ScheduleItem<RenriVel.Storage.Application.Task.TaskItem>;
using FilterType = RenriVel.UI.Tasks.FilterType;

namespace RenriVel.UI.Controls.MainViewControls
{
    public partial class ControlMainViewTask : AutomationViewUserControl, IMainViewControl, IItemsCountObserver, IDataGridContainer, ICategoryGroupEditable, IItemsViewControl
    {
        // A click on the already selected folder changes nothing in this view.
        void IItemsViewControl.SelectedFolderClicked(Folder folder) { }

        /// <summary>
        /// Raised with "ViewChanged" by the SetView command and with Event_TaskChange when the
        /// selected task changes.
        /// </summary>
        public event EventHandler<MainViewControlEventArgs> EventOccurred;

        /// <summary>
        /// PerformCommand matches SetView values against these strings, and they are stored in
        /// settings as the default view.
        /// </summary>
        public const string View_List = "List";
        public const string View_DetailList = "Detail List";
        public const string Event_TaskChange = "TaskChange";

        /// <summary>
        /// Unfiltered provider from the last SetFolder; every rebuild of the filter layers starts
        /// from it, and ResetSearch restores it.
        /// </summary>
        private IViewProvider cachedProvider;
        /// <summary>
        /// Kept so ResetSearch can restore the list's new-item folder after SetSearch has set it
        /// directly.
        /// </summary>
        private Folder cachedFolderNew;
        /// <summary>
        /// Kept so ResetSearch can restore the list's column folder after SetSearch has set it
        /// directly.
        /// </summary>
        private Folder cachedFolderColumns;

        /// <summary>
        /// True between SplitterMoving and SplitterMoved, so OnLayout does not reapply the saved
        /// position while the user drags.
        /// </summary>
        private bool splitterMoving;
        /// <summary>
        /// Set once OnLayout sees a SplitPosition other than -1; after that, layouts stop restoring
        /// the saved position.
        /// </summary>
        private bool splitterSet;
        /// <summary>
        /// This variable counts many function that can influence a task splitter position actully called
        /// </summary>
        private int settingSplitterPosition;
        /// <summary>
        /// Custom filter from the list's FilterChanged event, applied as the outermost layer;
        /// SetFolder clears it unless keepFilter is true.
        /// </summary>
        private Filter filter;

        public RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid DataGrid => controlTasks1.DataGrid;

        /// <summary>
        /// Right edge of the left panel while it is docked left beside a visible detail pane, else
        /// 0; a panel spanning 0 to 400 pixels gives 400.
        /// </summary>
        public int MinimumContentWidth => controlTaskDetail.Visible && tableLayoutPanel_Left.Dock == DockStyle.Left ? tableLayoutPanel_Left.Right : 0;

        /// <summary>
        /// The folder comes from the selected task folder among all main forms, passing this
        /// control's form as formMain, which is null when it is hosted in another form type.
        /// </summary>
        internal TaskViewCommandContext CreateTaskViewCommandContext()
        {
            Form form = FindForm();
            formMain mainForm = form as formMain;
            Folder folder = UIUtils.GetSelectedFolderAmongAllMainForms(FolderType.Task, mainForm);
            return new TaskViewCommandContext(this, controlTasks1, form, folder);
        }

        /// <summary>
        /// The list's current provider, which may be a filtered wrapper rather than cachedProvider.
        /// </summary>
        public IViewProvider ViewProvider => controlTasks1.Folder;

        public bool ShowSearchBox => true;

        protected override bool ShowFocusCues
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Query of the checked filter type; null when no typed button is checked, the provider
        /// can't be filtered, or no query exists for that type.
        /// </summary>
        public QueryCondition SubViewQuery { get; private set; }
        /// <summary>
        /// Design mode skips the button setup. SetFilterType(Upcoming) matches the designer's
        /// Checked Upcoming button, because SetFolderAndFilterByType reads the checked button's
        /// Tag.
        /// </summary>
        public ControlMainViewTask()
        {
            InitializeComponent();

            controlTasks1.ColumnDefaultConfigPair = ColumnDefaultConfigPair.TasksAll;

            controlTasks1.FolderChanged += ControlTasks1_FolderChanged;
            controlTasks1.SelectedTaskChanged += ControlTasks1_SelectedTaskChanged;
            controlTasks1.SelectedItemsRefreshed += ControlTasks1_SelectedItemsRefreshed;
            controlTasks1.FilterChanged += ControlTasks1_FilterChanged;
            if (!UIUtils.DesignMode)
            {
                stripButton_Filter_All.Tag = FilterType.All;
                stripButton_Filter_Completed.Tag = FilterType.Completed;
                stripButton_Filter_OnHold.Tag = FilterType.OnHold;
                stripButton_Filter_Upcoming.Tag = FilterType.Upcoming;
                controlTasks1.SetFilterType(FilterType.Upcoming);
                filterAndFolderHeader.FilterContextMenu = controlTasks1.FilterContextMenuStrip;
                filterAndFolderHeader.ContextMenuStrip = controlTasks1.ColumnHeaderContextMenuStrip;
                filterAndFolderHeader.ToolStripItems.Add(stripButton_Filter_All);
                filterAndFolderHeader.ToolStripItems.Add(stripButton_Filter_Upcoming);
                filterAndFolderHeader.ToolStripItems.Add(stripButton_Filter_Completed);
                filterAndFolderHeader.ToolStripItems.Add(stripButton_Filter_OnHold);
                filterAndFolderHeader.ToolStrip.ItemClicked += controlToolStrip_Filter_ItemClicked;
                filterAndFolderHeader.DataGrid = DataGrid;
            }

            // Program.Settings outlives this control, so Dispose removes this handler again.
            Program.Settings.ValueStored += Settings_ValueStored;
        }

        /// <summary>
        /// Undoes the constructor's subscriptions to the list and to settings before the base
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Program.Settings.ValueStored -= Settings_ValueStored;
                controlTasks1.FolderChanged -= ControlTasks1_FolderChanged;
                controlTasks1.SelectedTaskChanged -= ControlTasks1_SelectedTaskChanged;
                controlTasks1.SelectedItemsRefreshed -= ControlTasks1_SelectedItemsRefreshed;
                controlTasks1.FilterChanged -= ControlTasks1_FilterChanged;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region IMainViewControl

        /// <summary>
        /// Reapplies the stored default view, View_DetailList when none is stored; SetView then
        /// writes the same value back.
        /// </summary>
        public void Activated()
        {
            PerformCommand(FormMainCommand.SetView, Program.Settings.GetTasksDefaultView(View_DetailList));
        }

        public void Deactivated()
        {
        }

        public void BeginUpdate()
        {
        }

        public void EndUpdate()
        {
        }

        public void RefreshView()
        {
            controlTasks1.ReloadSettings();
        }

        public void RefreshGroups()
        {
            controlTasks1.RefreshGroups();
        }

        #endregion

        /// <summary>
        /// Only SaveAttachments has its own state: it is enabled when a selected task has
        /// attachments. Every other command gets CommandArgs.Default.
        /// </summary>
        public CommandArgs QueryCommandState(FormMainCommand command)
        {
            switch (command)
            {
                case FormMainCommand.SaveAttachments:
                    return new CommandArgs
                    {
                        Enabled = HasAttachments()
                    };
                default:
                    return CommandArgs.Default;
            }
        }

        public void PerformCommand(FormMainCommand command, object value = null)
        {
            switch (command)
            {
                case FormMainCommand.SetView:
                    // Unknown strings are stored but leave ViewType unchanged, and non-string
                    // values are not stored; in both cases the layout below is still recomputed
                    // from the current ViewType.
                    if (value is string) Program.Settings.SetTasksDefaultView((string)value);
                    switch (value as string)
                    {
                        case View_List:
                            controlTasks1.ViewType = controlTasks.TaskViewType.List;
                            break;
                        case View_DetailList:
                            controlTasks1.ViewType = controlTasks.TaskViewType.ListWithDetail;
                            break;
                    }
                    // The detail pane shows only in ListWithDetail and only with a current item.
                    // The left panel docks left to make room for the splitter and pane, or fills
                    // the control.
                    bool detailVisible = controlTasks1.ViewType == controlTasks.TaskViewType.ListWithDetail;
                    splitter_Task.Visible = detailVisible;
                    controlTaskDetail.Visible = detailVisible && controlTasks1.CurrentItem != null;
                    tableLayoutPanel_Left.Dock = detailVisible ? DockStyle.Left : DockStyle.Fill;
                    // The raw value is passed on, even when it is not a string.
                    OnEventOccurred(this, new MainViewControlEventArgs("ViewChanged", value));
                    break;
                case FormMainCommand.Open:
                    controlTasks1.Open(false);
                    break;
                case FormMainCommand.Cut:
                    controlTasks1.CutToClipboard();
                    break;
                case FormMainCommand.Copy:
                    controlTasks1.CopyToClipboard();
                    break;
                case FormMainCommand.Paste:
                    controlTasks1.PasteFromClipboard();
                    break;
                case FormMainCommand.Delete:
                    ((controlItemListGeneric<TaskItem>)controlTasks1).Delete(false, false, UIUtils.IsFusePressed);
                    break;
                case FormMainCommand.Print:
                    controlTasks1.PrintAll(true);
                    break;
                case FormMainCommand.SelectAll:
                    controlTasks1.SelectAll();
                    break;
                // Scans the data source for the first task starting today or later when sorted
                // ascending, or before tomorrow when sorted descending. valuesToday counts the
                // tasks passed before it, so it equals the match's index. With any other sort
                // order nothing matches and nothing scrolls.
                case FormMainCommand.Today:
                    int valuesToday = 0;
                    foreach (Storage.Application.Task.TaskItem task in controlTasks1.DataGrid.DataSource ?? Array.Empty<TaskItem>())
                    {
                        if (controlTasks1.DataGrid.SortOrder == SortOrder.Ascending && task.StartLocal >= DateTime.Now.Date ||
                            controlTasks1.DataGrid.SortOrder == SortOrder.Descending && task.StartLocal < DateTime.Now.Date.AddDays(1))
                        {
                            if (controlTasks1.DataGrid.UseGroupsInCurrentView)
                            {
                                // Ascending uses the match's own index; descending uses the index
                                // before it, clamped to 0. Example: descending tasks starting
                                // tomorrow, then today match at index 1 and look up index 0's
                                // group.
                                int dataSourceIndex = controlTasks1.DataGrid.SortOrder == SortOrder.Ascending ? valuesToday : Math.Max(0, valuesToday - 1);
                                RenriVel.Common.UI.Controls.ControlDataGrid.DataGridGroup group = controlTasks1.DataGrid.GetGroupForDataSourceIndex(dataSourceIndex);
                                // Without a group for that index the whole command returns without
                                // scrolling.
                                if (group == null)
                                {
                                    return;
                                }
                                controlTasks1.DataGrid.ScrollToGroupContent(group, true);
                            }
                            else
                            {
                                controlTasks1.DataGrid.ScrollToItem(task);
                            }
                            break;
                        }
                        valuesToday++;
                    }
                    break;
                // Accepted but do nothing in this view.
                case FormMainCommand.Save:
                case FormMainCommand.CreateEventFromMessage:
                case FormMainCommand.CreateTaskFromMessage:
                    break;
                case FormMainCommand.SaveAs:
                    controlTasks1.SaveAs(false);
                    break;
                case FormMainCommand.ShowColumnsConfigForm:
                    controlTasks1.ShowColumnsConfigForm();
                    break;
                case FormMainCommand.SaveAttachments:
                    SaveAttachments();
                    break;
                case FormMainCommand.MarkAsCompleted:
                    controlTasks1.MarkAsCompleted();
                    break;
                case FormMainCommand.MoveToFolder:
                    controlTasks1.MoveToFolder(value as Folder, false);
                    break;
                case FormMainCommand.CopyToFolder:
                    controlTasks1.CopyToFolder(value as Folder, false);
                    break;
            }
        }

        /// <summary>
        /// Stops at the first selected task with attachments; false when nothing is selected or the
        /// list is hidden.
        /// </summary>
        protected bool HasAttachments()
        {
            return SelectedItems.FirstOrDefault(x => x.HasAttachments) != null;
        }

        /// <summary>
        /// async void, so PerformCommand can return before the save finishes.
        /// </summary>
        protected async void SaveAttachments()
        {
            await Attachments.CommonOperations.SaveAttachmentsAsync(FindForm(), SelectedItems);
        }

        /// <summary>
        /// Empty while the list is hidden, so attachment commands then act on no tasks.
        /// </summary>
        protected IEnumerable<TaskItem> SelectedItems
        {
            get
            {
                if (controlTasks1.Visible)
                {
                    return controlTasks1.SelectedItems;
                }
                else
                {
                    return new TaskItem[0];
                }
            }
        }

        /// <summary>
        /// Regroups the list without reloading its settings, unlike RefreshView.
        /// </summary>
        public void RefreshData()
        {
            controlTasks1.RefreshGroups();
        }

        /// <summary>
        /// Ignored; OnLayout sets the header height from the main form instead.
        /// </summary>
        public void SetHeaderHeight(int value)
        {
        }

        public event EventHandler<ItemsCountChangedEventArgs> ItemsCountChanged;
        public void GetItemsCount(out int unread, out int total)
        {
            controlTasks1.GetItemsCount(out unread, out total);
        }

        /// <summary>
        /// The category members all pass through to the list via explicit interface casts.
        /// </summary>
        public IEnumerable<Storage.Application.ICategorizableItem> ActiveCategoriesItems => ((ICategoryGroupEditable)controlTasks1).ActiveCategoriesItems;
        public IEnumerable<Storage.Application.ICategorizableItem> SelectedCategoriesItems => ((ICategoryGroupEditable)controlTasks1).SelectedCategoriesItems;
        public void GroupCategorize(IEnumerable<Storage.Application.ICategorizableItem> items, params RenriVel.Categories.CategoryItem[] categories)
        {
            ((ICategoryGroupEditable)controlTasks1).GroupCategorize(items, categories);
        }
        public void GroupUncategorize(IEnumerable<Storage.Application.ICategorizableItem> items, params RenriVel.Categories.CategoryItem[] categories)
        {
            ((ICategoryGroupEditable)controlTasks1).GroupUncategorize(items, categories);
        }
        public void GroupToggleCategory(IEnumerable<Storage.Application.ICategorizableItem> items, RenriVel.Categories.CategoryItem category)
        {
            ((ICategoryGroupEditable)controlTasks1).GroupToggleCategory(items, category);
        }
        /// <summary>
        /// Raised again with this control as sender; FolderChanged passes the list's sender through
        /// unchanged.
        /// </summary>
        public event EventHandler SelectedItemsChanged;
        public event EventHandler SelectedItemsRefreshed;

        public event EventHandler<ViewProviderEventArgs> FolderChanged;
        /// <summary>
        /// tag is ignored here and in the overload; the custom filter is cleared.
        /// </summary>
        public void SetFolder(IViewProvider provider, object tag = null)
        {
            SetFolder(provider, tag, false);
        }

        /// <summary>
        /// Detaches the version handler from the previous provider before caching the new one, then
        /// rebuilds all filter layers.
        /// </summary>
        public void SetFolder(IViewProvider provider, object tag = null, bool keepFilter = false)
        {
            if (cachedProvider != null)
            {
                cachedProvider.ViewVersionIdChanged -= MainProviderVersionChanged;
            }
            cachedProvider = provider;
            if (!keepFilter)
            {
                filter = null;
            }
            SetFolderAndFilterByType(provider);
        }

        public void SetFolderColumns(Folder folderColumns)
        {
            cachedFolderColumns = folderColumns;
            controlTasks1.FolderColumns = folderColumns;
        }

        public void SetFolderNew(Folder folderNew)
        {
            cachedFolderNew = folderNew;
            controlTasks1.FolderNew = folderNew;
        }

        public void WaitForSetFolderAsync()
        {
            controlTasks1.WaitForSetFolderAsync();
        }

        public bool CanPrintAll()
        {
            return controlTasks1.CanPrintAll;
        }

        /// <summary>
        /// Accepts only schedule data objects, whatever the selection.
        /// </summary>
        public bool CanPaste(System.Windows.Forms.IDataObject clipboardObject)
        {
            return ScheduleDataObject.IsScheduleDataObject(clipboardObject);
        }

        public bool IsAnyItemSelected()
        {
            return controlTasks1.SelectedItemsCount > 0;
        }

        /// <summary>
        /// Both flags are always false in this view.
        /// </summary>
        public void GetFlaggedState(out bool hasFlagged, out bool hasUnflagged)
        {
            hasFlagged = false;
            hasUnflagged = false;
        }

        /// <summary>
        /// Marks the header as filtered and applies only the custom filter over the search
        /// provider, without the type or main-form layers. The list's folders are set directly, so
        /// the cached ones stay for ResetSearch.
        /// </summary>
        public void SetSearch(string searchTerm, IViewProvider provider, Folder folderNew, Folder folderColumns)
        {
            filterAndFolderHeader.IsMainFormFiltered = true;
            IViewProvider subProvider = provider;
            if (filter != null)
            {
                IFilterableViewProvider filterableViewProvider = subProvider as IFilterableViewProvider;
                if (filterableViewProvider != null)
                {
                    subProvider = filterableViewProvider.CreateFilteredViewProvider(filter.Query);
                }
            }
            controlTasks1.FolderColumns = folderColumns;
            controlTasks1.FolderNew = folderNew;
            controlTasks1.SetFolderAsync(subProvider);

            try
            {
                // The search text becomes the highlight query; text that can't be converted clears
                // the highlight instead.
                QueryCondition query = QueryTextConverter.StringToQuery(searchTerm, ItemType.Task, ((formMain)FindForm()).GetDefaultCondition())?.Condition;
                controlTasks1.HighlightQuery = query;
            }
            catch (QueryTextConverter.QueryConversionException)
            {
                controlTasks1.HighlightQuery = null;
            }
        }

        /// <summary>
        /// Copies LastActiveTask from the search-time column folder to the cached one so the active
        /// task survives, then restores the folders and provider with keepFilter true.
        /// </summary>
        public void ResetSearch()
        {
            filterAndFolderHeader.IsMainFormFiltered = false;

            Folder folderColumns = cachedFolderColumns;
            if (folderColumns != null)
            {
                folderColumns.LastActiveTask = controlTasks1.FolderColumns?.LastActiveTask;
            }

            controlTasks1.HighlightQuery = null;
            SetFolderNew(cachedFolderNew);
            SetFolderColumns(cachedFolderColumns);
            SetFolder(cachedProvider, null, true);
        }

        /// <summary>
        /// Example: provider P with Completed checked gives P filtered by the Completed query, then
        /// by the main form's active filter if any, then by the custom filter, whose name goes to
        /// the list. A null or unfilterable provider skips the typed layers and leaves SubViewQuery
        /// null.
        /// </summary>
        private void SetFolderAndFilterByType(IViewProvider provider)
        {
            IViewProvider subProvider = provider;
            // The Tag of the first checked header item; the cast assumes every item is a
            // ControlToolStripButton.
            object tag = filterAndFolderHeader.ToolStripItems.FirstOrDefault(i => ((ControlToolStripButton)i).Checked)?.Tag;
            IFilterableViewProvider typeFilterableProvider = subProvider as IFilterableViewProvider;
            if (tag is FilterType && typeFilterableProvider != null)
            {
                FilterType filterType = (FilterType)tag;
                // The query depends on Program.Settings, which is why Settings_ValueStored
                // rebuilds; null leaves the provider unnarrowed.
                SubViewQuery = global::RenriVel.UI.Tasks.CommonOperations.GetQueryForFilteredFolderType(filterType, Program.Settings);
                if (SubViewQuery != null)
                {
                    subProvider = typeFilterableProvider.CreateFilteredViewProvider(SubViewQuery);
                }
                formMain mainForm = FindForm() as formMain;
                if (mainForm != null)
                {
                    IFilterableViewProvider fapProvider = subProvider as IFilterableViewProvider;
                    if (fapProvider != null && mainForm.ActiveFilterQuery != null)
                    {
                        subProvider = fapProvider.CreateFilteredViewProvider(mainForm.ActiveFilterQuery);
                    }
                }
                if (provider != null)
                {
                    // Subscribes the unfiltered provider so its version changes trigger a rebuild.
                    provider.ViewVersionIdChanged += MainProviderVersionChanged;
                }
            }
            else
            {
                SubViewQuery = null;
            }
            // If the layered provider can't be filtered, the custom filter is dropped and the
            // plain layered provider is shown.
            if (filter != null)
            {
                IFilterableViewProvider filterableViewProvider = subProvider as IFilterableViewProvider;
                if (filterableViewProvider != null)
                {
                    controlTasks1.SetFolderAsync(filterableViewProvider.CreateFilteredViewProvider(filter.Query), filter.Name);
                    return;
                }
            }

            controlTasks1.SetFolderAsync(subProvider);
        }

        /// <summary>
        /// Only these two settings change the filter-type queries; the rebuild is queued onto the
        /// control's thread.
        /// </summary>
        private void Settings_ValueStored(object sender, ValueStoredEventArgs e)
        {
            if (e.Key == nameof(RenriVel.Settings.Settings.ShowUpcomingTasksWithin) || e.Key == nameof(RenriVel.Settings.Settings.ShowCompletedTasksInAll))
            {
                this.SafeBeginInvoke(() =>
                {
                    SetFolderAndFilterByType(cachedProvider);
                });
            }
        }


        /// <summary>
        /// Unsubscribes before rebuilding because the rebuild subscribes the provider again.
        /// </summary>
        private void MainProviderVersionChanged(object sender, EventArgs e)
        {
            this.SafeBeginInvoke(() =>
            {
                if (cachedProvider != null)
                {
                    cachedProvider.ViewVersionIdChanged -= MainProviderVersionChanged;
                    SetFolderAndFilterByType(cachedProvider);
                }
            });
        }

        private void OnEventOccurred(object sender, MainViewControlEventArgs e)
        {
            if (EventOccurred != null)
            {
                EventOccurred(sender, e);
            }
        }

        private void OnSelectedItemsChanged(object sender, EventArgs e)
        {
            if (SelectedItemsChanged != null)
            {
                SelectedItemsChanged(sender, e);
            }
        }

        private void OnFolderChanged(object sender, ViewProviderEventArgs e)
        {
            if (FolderChanged != null)
            {
                FolderChanged(sender, e);
            }
        }


        /// <summary>
        /// Keeps restoring the saved splitter position on each layout until a valid position is
        /// seen. It skips this during a drag or while refreshTaskSplitterPosition itself runs, then
        /// matches the header height to the main form's common header.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (!splitterSet && settingSplitterPosition == 0)
            {
                if (!splitterMoving)
                {
                    refreshTaskSplitterPosition();
                }
                if (splitter_Task.SplitPosition != -1)
                {
                    splitterSet = true;
                }
            }

            {
                var mainForm = FindForm() as formMain;
                if (mainForm != null)
                {
                    filterAndFolderHeader.Height = mainForm.GetCommonHeaderHeight();
                }
            }
        }

        /// <summary>
        /// Applies the saved position once more when the control loads.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            refreshTaskSplitterPosition();
        }

        private void controlTasks1_ItemsCountChanged(object sender, ItemsCountChangedEventArgs e)
        {
            if (ItemsCountChanged != null)
            {
                ItemsCountChanged(sender, e);
            }
        }

        private void controlTasks1_SelectedItemsChanged(object sender, EventArgs e)
        {
            OnSelectedItemsChanged(this, EventArgs.Empty);
        }

        private void ControlTasks1_FolderChanged(object sender, ViewProviderEventArgs e)
        {
            OnFolderChanged(sender, e);
        }

        /// <summary>
        /// Draws a one-pixel line in the theme's LightLine color down the splitter's left edge.
        /// </summary>
        private void splitter_Task_Paint(object sender, PaintEventArgs e)
        {
            using (Pen pen = new Pen(ThemeManager.Instance.GetActiveTheme(this).LightLine))
            {
                e.Graphics.DrawLine(pen, 0, 0, 0, splitter_Task.Height);
            }
        }

        /// <summary>
        /// Ignores moves made by refreshTaskSplitterPosition and saves only while the splitter is
        /// visible. The position is normalized to 96 DPI: 600 pixels at 144 DPI saves 600*96/144 =
        /// 400, truncated by integer division.
        /// </summary>
        private void splitter_Task_SplitterMoved(object sender, SplitterEventArgs e)
        {
            splitterMoving = false;
            if (settingSplitterPosition > 0)
            {
                return;
            }
            if(splitter_Task.Visible)
            {
                Program.Settings.SetTaskSplitterPosition(splitter_Task.SplitPosition * 96 / splitter_Task.GetDeviceDpi());
            }
        }

        private void splitter_Task_SplitterMoving(object sender, SplitterEventArgs e)
        {
            splitterMoving = true;
        }

        /// <summary>
        /// Scales the saved 96-DPI value to the device; the default is half the control's width.
        /// Example: 400 saved at 144 DPI without a handle gives 400 * 1.5 = 600. The counter makes
        /// SplitterMoved and OnLayout ignore this change, and finally keeps it balanced if the
        /// setter throws.
        /// </summary>
        private void refreshTaskSplitterPosition()
        {
            if (UIUtils.DesignMode)
            {
                return;
            }

            try
            {
                settingSplitterPosition++;
                splitter_Task.SplitPosition = (int)(Program.Settings.GetTaskSplitterPosition(Width / 2) * (IsHandleCreated ? this.GetScaleFactor().Width : this.GetDeviceDpi() / 96f));
            }
            finally
            {
                settingSplitterPosition--;
            }
        }

        public void SetViewModifiers(ViewModifiers viewModifiers)
        {
            controlTasks1.ViewModifiers = viewModifiers;
        }

        /// <summary>
        /// Rebuilds from cachedProvider so the type and main-form layers stay under the new custom
        /// filter.
        /// </summary>
        private void ControlTasks1_FilterChanged(object sender, Filter f)
        {
            filter = f;
            SetFolderAndFilterByType(cachedProvider);
        }

        /// <summary>
        /// Leaves only the clicked button checked and clears the custom filter. The list gets the
        /// type of the checked button, falling back to All when none of the other three is checked.
        /// </summary>
        private void controlToolStrip_Filter_ItemClicked(object sender, EventArgs e)
        {
            foreach (ControlToolStripButton item in filterAndFolderHeader.ToolStripItems)
            {
                item.Checked = (item == sender);
            }
            controlTasks1.ChangeFilter(null);

            {
                FilterType filterType = FilterType.All;
                if (stripButton_Filter_Upcoming.Checked)
                {
                    filterType = FilterType.Upcoming;
                }
                else if (stripButton_Filter_Completed.Checked)
                {
                    filterType = FilterType.Completed;
                }
                else if (stripButton_Filter_OnHold.Checked)
                {
                    filterType = FilterType.OnHold;
                }
                controlTasks1.SetFilterType(filterType);
            }
        }

        private void ControlTasks1_SelectedItemsRefreshed(object sender, EventArgs e)
        {
            SelectedItemsRefreshed?.Invoke(this, e);
        }

        /// <summary>
        /// TaskChange carries the first selected task. When the list has items but none is
        /// selected, no TaskChange is raised; with zero items it is raised with null. Detail
        /// visibility then follows as in SetView, without changing the dock.
        /// </summary>
        private void ControlTasks1_SelectedTaskChanged(object sender, EventArgs e)
        {
            OnSelectedItemsChanged(this, EventArgs.Empty);

            if (controlTasks1.ItemsCount > 0)
            {
                foreach (Storage.Application.Task.TaskItem task in controlTasks1.SelectedItems)
                {
                    OnEventOccurred(this, new MainViewControlEventArgs(Event_TaskChange, task));
                    break;
                }
            }
            else
            {
                OnEventOccurred(this, new MainViewControlEventArgs(Event_TaskChange, null));
            }
            {
                bool detailVisible = controlTasks1.ViewType == controlTasks.TaskViewType.ListWithDetail;
                splitter_Task.Visible = detailVisible;
                controlTaskDetail.Visible = detailVisible && controlTasks1.CurrentItem != null;
            }
        }
    }
}
