/*
 * Shows event items in one of two presentations: a calendar panel (day, week, work week, upcoming
 * days or month) or a list grid (the "Detail View") topped by a filter and folder header. Exactly
 * one of them is visible at a time. Most members test controlEvents1.Visible and forward to
 * whichever presentation is showing. SetFolder sends a provider tagged "agenda" to the list and
 * any other provider to the calendar. It caches each provider so ResetSearch can restore them
 * after SetSearch has swapped in search results. Events from both children (selection, folder,
 * filter, item counts, view type) are re-raised as this control's own events, and the list filter
 * is applied by wrapping the provider through IFilterableViewProvider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Categories;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Automation;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Filter;
using RenriVel.Storage.Query;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.UI.Categories;
using RenriVel.UI.CommandPalette;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.UI.Controls.Calendar;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Forms;

namespace RenriVel.UI.Controls.MainViewControls
{
    public class ControlMainViewEvent : AutomationViewUserControl, IMainViewControl, IItemsCountObserver, IDataGridContainer, ICategoryGroupEditable, IItemsViewControl
    {
        // No width limit on the Navigator Pane splitter: this view's content is not cut off.
        int IMainViewControl.MinimumContentWidth => 0;
        // A click on the already selected folder changes nothing in this view.
        void IItemsViewControl.SelectedFolderClicked(Folder folder) { }

        /// <summary>
        /// View names passed as the SetView value, stored in Program.Settings.CalendarDefaultView
        /// and sent with "ViewChanged" events. CurrentView and ControlCalendar_ViewTypeChanged map
        /// the calendar state back to these same strings, so a stored setting only matches if the
        /// text is unchanged.
        /// </summary>
        public const string View_Day = "Day View";
        public const string View_Week = "Week View";
        public const string View_WorkWeek = "Work Week View";
        public const string View_UpcomingDays = "Upcoming Days View";
        public const string View_Month = "Month View";
        public const string View_Agenda = "Detail View";

        /// <summary>
        /// Last provider given to SetFolder without the "agenda" tag. It is restored by
        /// ResetSearch, used as the provider to filter when no search is active, and used by
        /// setFolderNameAndCount for the header text.
        /// </summary>
        private IViewProvider cachedProvider;
        /// <summary>
        /// Last provider given to SetFolder with the "agenda" tag; ResetSearch hands it back to the
        /// list.
        /// </summary>
        private IViewProvider cachedAgendaProvider;
        /// <summary>
        /// Folder for new items as set by SetFolderNew; SetSearch does not overwrite it, so
        /// ResetSearch can restore it.
        /// </summary>
        private Folder cachedFolderNew;
        /// <summary>
        /// Column layout folder as set by SetFolderColumns; kept aside during a search in the same
        /// way as cachedFolderNew.
        /// </summary>
        private Folder cachedFolderColumns;
        /// <summary>
        /// Filter chosen in the list, stored by ControlEvents1_FilterChanged. SetFolder clears it
        /// unless keepFilter is true; when set, the list receives a filtered provider built from
        /// filter.Query.
        /// </summary>
        private Filter filter;
        /// <summary>
        /// Provider of the current search, set by SetSearch and cleared by ResetSearch and the
        /// non-agenda SetFolder. While it is not null, filter changes apply to the search results
        /// instead of cachedProvider.
        /// </summary>
        private IViewProvider activeFilterFolder;

        private IContainer components;
        private controlCalendarPanel controlCalendarPanel1;
        private controlEvents controlEvents1;
        private ControlFilterAndFolderHeader filterAndFolderHeader;

        /// <summary>
        /// Always the list's grid, even while the calendar is the visible presentation.
        /// </summary>
        public ControlDataGrid DataGrid { get { return controlEvents1.DataGrid; } }

        /// <summary>
        /// The list's current folder. When a filter is active this is the filtered wrapper, not the
        /// provider passed to SetFolder.
        /// </summary>
        public IViewProvider ViewProvider { get { return controlEvents1.Folder; } }

        public bool ShowSearchBox { get { return true; } }

        /// <summary>
        /// Returning false keeps Windows Forms from drawing focus rectangles on this control.
        /// </summary>
        protected override bool ShowFocusCues
        {
            get
            {
                return false;
            }
        }

        public RenriVel.UI.Controls.Calendar.controlCalendar ControlCalendar
        {
            get
            {
                return controlCalendarPanel1.ControlCalendar;
            }
        }

        /// <summary>
        /// The calendar's selected event while the list is hidden, otherwise the list's current
        /// row.
        /// </summary>
        public EventItem FocusedItem
        {
            get
            {
                if (!controlEvents1.Visible)
                {
                    return controlCalendarPanel1.ControlCalendar.SelectedEvent;
                }
                else
                {
                    return controlEvents1.CurrentItem;
                }
            }
        }

        /// <summary>
        /// Week is reported in priority order: upcoming days first, then work week, then plain
        /// week. If the list is hidden and ActualViewType matches none of the cases, the stored
        /// default view is returned instead.
        /// </summary>
        public string CurrentView
        {
            get
            {
                if (controlEvents1.Visible)
                {
                    return View_Agenda;
                }
                else
                {
                    var control = controlCalendarPanel1.ControlCalendar;
                    switch (control.ActualViewType)
                    {
                        case controlCalendar.ViewType.Day:
                            return View_Day;
                        case controlCalendar.ViewType.Week:
                            {
                                if (control.ShowUpcomingDays)
                                {
                                    return View_UpcomingDays;
                                }
                                if (control.ShowWorkDaysOnly)
                                {
                                    return View_WorkWeek;
                                }
                                return View_Week;
                            }
                        case controlCalendar.ViewType.Month:
                            return View_Month;
                    }
                }
                return Program.Settings.CalendarDefaultView;
            }
        }

        /// <summary>
        /// Captures the current state for a calendar command. ToArray freezes the selection so the
        /// context does not follow later selection changes. owner is null when the hosting form is
        /// not a formMain.
        /// </summary>
        internal CalendarViewCommandContext CreateCalendarViewCommandContext()
        {
            var form = FindForm();
            var owner = form as formMain;

            var selectedFolder = UIUtils.GetSelectedFolderAmongAllMainForms(FolderType.Event, owner);
            var selectedEvents = SelectedItems.ToArray();

            return new CalendarViewCommandContext(
                this,
                form,
                selectedFolder,
                NewEventDate,
                NewEventEndDate,
                FocusedItem,
                selectedEvents,
                CurrentView);
        }

        /// <summary>
        /// Wires child events to handlers that re-raise them from this control. The list's
        /// ItemsCountChanged is hooked in InitializeComponent and the calendar's here, so counts
        /// from both reach itemsCountObserver_ItemsCountChanged. The calendar is handed to the list
        /// and told not to process shortcuts itself. The header shares the list's context menus and
        /// grid.
        /// </summary>
        public ControlMainViewEvent()
        {
            InitializeComponent();

            controlCalendarPanel1.SelectedEventsChanged += ControlCalendarPanel1_SelectedEventsChanged;
            controlEvents1.FolderChanged += ControlEvents1_FolderChanged;
            controlEvents1.FilterChanged += ControlEvents1_FilterChanged;
            controlEvents1.SelectedItemsChanged += ControlEvents1_SelectedItemsChanged;
            controlEvents1.SelectedItemsRefreshed += ControlEvents1_SelectedItemsRefreshed;

            controlCalendarPanel1.ControlCalendar.HandleShortcuts = false;
            controlCalendarPanel1.ControlCalendar.ItemsCountChanged += itemsCountObserver_ItemsCountChanged;
            controlCalendarPanel1.ControlCalendar.ViewTypeChanged += ControlCalendar_ViewTypeChanged;

            controlEvents1.Calendar = controlCalendarPanel1.ControlCalendar;

            filterAndFolderHeader.FilterContextMenu = controlEvents1.FilterContextMenuStrip;
            filterAndFolderHeader.ContextMenuStrip = controlEvents1.ColumnHeaderContextMenuStrip;
            filterAndFolderHeader.DataGrid = DataGrid;
        }

        /// <summary>
        /// Detaches every handler that the constructor attached before the designer components are
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                controlCalendarPanel1.SelectedEventsChanged -= ControlCalendarPanel1_SelectedEventsChanged;
                controlEvents1.FolderChanged -= ControlEvents1_FolderChanged;
                controlEvents1.FilterChanged -= ControlEvents1_FilterChanged;
                controlEvents1.SelectedItemsChanged -= ControlEvents1_SelectedItemsChanged;
                controlEvents1.SelectedItemsRefreshed -= ControlEvents1_SelectedItemsRefreshed;

                controlCalendarPanel1.ControlCalendar.ItemsCountChanged -= itemsCountObserver_ItemsCountChanged;
                controlCalendarPanel1.ControlCalendar.ViewTypeChanged -= ControlCalendar_ViewTypeChanged;

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// On each layout pass the header height is matched to the main form's common header
        /// height. This is skipped when the control is not hosted in a formMain.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            var mainForm = FindForm() as formMain;
            if (mainForm != null)
            {
                filterAndFolderHeader.Height = mainForm.GetCommonHeaderHeight();
            }
        }

        #region IMainViewControl Members

        /// <summary>
        /// In the list this returns the current time. In the calendar it returns SelectedDateStart
        /// for an all-day selection, otherwise SelectedDateNew.
        /// </summary>
        public DateTime NewEventDate
        {
            get
            {
                if (controlEvents1.Visible)
                {
                    return DateTime.Now;
                }
                var calendarControl = controlCalendarPanel1.ControlCalendar;
                return this.NewEventSelectionIsAllDay
                    ? calendarControl.SelectedDateStart
                    : calendarControl.SelectedDateNew;
            }
        }

        /// <summary>
        /// Null means no explicit end. For all-day selections the selection end is returned. In day
        /// and week views a span of exactly GridHeight minutes (one grid cell) also gives null. For
        /// example, with GridHeight 30, a selection from 10:00 to 10:30 returns null, while 10:00
        /// to 11:30 returns 11:30. Month view without an all-day selection returns null.
        /// </summary>
        public DateTime? NewEventEndDate
        {
            get
            {
                if (controlEvents1.Visible)
                {
                    return null;
                }
                var calendarControl = controlCalendarPanel1.ControlCalendar;
                if (this.NewEventSelectionIsAllDay)
                    return calendarControl.SelectedDateEnd;
                if (calendarControl.ActualViewType == controlCalendar.ViewType.Day ||
                    calendarControl.ActualViewType == controlCalendar.ViewType.Week)
                {
                    return calendarControl.SelectedDateEnd -
                           calendarControl.SelectedDateStart !=
                           TimeSpan.FromMinutes(calendarControl.GridHeight)
                        ? calendarControl.SelectedDateEnd
                        : (DateTime?) null;
                }
                return null;
            }
        }

        /// <summary>
        /// True only in month view when the selection is not exactly one day long. A selection from
        /// a day's midnight to the next midnight gives false; a two-day selection gives true.
        /// </summary>
        public bool NewEventSelectionIsAllDay
        {
            get
            {
                if (controlEvents1.Visible)
                {
                    return false;
                }
                var calendarControl = controlCalendarPanel1.ControlCalendar;
                return
                    calendarControl.ActualViewType ==
                        controlCalendar.ViewType.Month &&
                    calendarControl.SelectedDateStart.AddDays(1) !=
                        calendarControl.SelectedDateEnd;
            }
        }

        public event EventHandler<MainViewControlEventArgs> EventOccurred;

        /// <summary>
        /// Starts suspending updates on the calendar and then the list; EndUpdate resumes them in
        /// reverse order.
        /// </summary>
        public void BeginUpdate()
        {
            controlCalendarPanel1.ControlCalendar.BeginUpdate();
            controlEvents1.BeginUpdate();
        }

        public void EndUpdate()
        {
            controlEvents1.EndUpdate();
            controlCalendarPanel1.ControlCalendar.EndUpdate();
        }

        /// <summary>
        /// Reapplies calendar, work-day and weather settings and reloads the list settings inside
        /// one update block. The finally clause makes sure EndUpdate runs even if one of the
        /// reloads throws.
        /// </summary>
        public void RefreshView()
        {
            BeginUpdate();
            try
            {
                controlCalendarPanel1.ControlCalendar.ApplySettings();
                controlCalendarPanel1.ControlCalendar.ForceRefreshWorkDaysSettings();
                controlCalendarPanel1.ControlCalendar.ApplyWeatherSettings();

                controlEvents1.ReloadSettings();
            }
            finally
            {
                EndUpdate();
            }
        }

        public void RefreshGroups()
        {
            controlCalendarPanel1.ControlCalendar.RefreshWeather();
            controlEvents1.RefreshGroups();
        }

        #endregion

        #region IFormMainControl Members

        /// <summary>
        /// Optionally jumps the calendar to today, then reapplies the stored default view through
        /// SetView, which also writes that view back to the settings.
        /// </summary>
        public void Activated()
        {
            if (Program.Settings.GoToTodayWhenOpeningCalendar)
            {
                controlCalendarPanel1.ControlCalendar.GoToToday();
            }

            PerformCommand(FormMainCommand.SetView, Program.Settings.CalendarDefaultView);
        }

        public void Deactivated()
        {
        }

        /// <summary>
        /// Only SaveAttachments gets a computed state: it is enabled when some selected item has
        /// attachments. Every other command gets CommandArgs.Default.
        /// </summary>
        public CommandArgs QueryCommandState(FormMainCommand command)
        {
            switch (command)
            {
                case FormMainCommand.SaveAttachments:
                    {
                        return new CommandArgs
                               {
                                   Enabled =
                                       this.HasAttachments(false)
                               };
                    }
            }
            return CommandArgs.Default;
        }

        public void PerformCommand(FormMainCommand command, object value = null)
        {
            switch (command)
            {
                // The calendar always moves to today. When the list is visible it then scans the
                // grid's data source in display order. With ascending sort it looks for the first
                // item starting today or later; with descending sort, the first item starting
                // before tomorrow. nextVisibleIndex counts the items passed over before that
                // match.
                case FormMainCommand.Today:
                    controlCalendarPanel1.ControlCalendar.GoToToday();
                    if (controlEvents1.Visible)
                    {
                        var nextVisibleIndex = 0;
                        foreach (EventItem item in controlEvents1.DataGrid.DataSource ?? Array.Empty<EventItem>())
                        {
                            if ((controlEvents1.DataGrid.SortOrder == SortOrder.Ascending && item.StartLocal >= DateTime.Now.Date)
                                || (controlEvents1.DataGrid.SortOrder == SortOrder.Descending && item.StartLocal < DateTime.Now.Date.AddDays(1)))
                            {
                                if (controlEvents1.DataGrid.UseGroupsInCurrentView)
                                {
                                    // With descending sort the group of the item just before the
                                    // match is used, clamped at zero. For example, a match at
                                    // index 3 scrolls to the group of index 2, and a match at
                                    // index 0 stays at 0.
                                    var groupingIndex = controlEvents1.DataGrid.SortOrder == SortOrder.Ascending ?
                                        nextVisibleIndex : Math.Max(0, nextVisibleIndex - 1);
                                    var group = controlEvents1.DataGrid.GetGroupForDataSourceIndex(groupingIndex);
                                    if (group != null)
                                    {
                                        controlEvents1.DataGrid.ScrollToGroupContent(group, true);
                                    }
                                }
                                else
                                {
                                    controlEvents1.DataGrid.ScrollToItem(item);
                                }
                                // Only the first match scrolls the grid; if no item qualifies, the
                                // list position is left unchanged.
                                break;
                            }
                            ++nextVisibleIndex;
                        }
                    }
                    break;

                case FormMainCommand.SetView:
                    // A value that is not a string leaves the setting alone. It also matches no
                    // view name below, so the calendar is shown with its view type unchanged.
                    if (value is string)
                    {
                        Program.Settings.CalendarDefaultView = (string)value;
                    }

                    #region Change view

                    #region Agenda & Calendar UI

                    var agendaView = value as string == View_Agenda;
                    // Chained assignment: the filter and folder header is visible only together
                    // with the list.
                    controlEvents1.Visible = filterAndFolderHeader.Visible = agendaView;
                    controlCalendarPanel1.Visible = !agendaView;
                    if (agendaView)
                    {
                        controlEvents1.BringToFront();
                        // The header becomes visible here, so its folder name and count are
                        // refreshed.
                        setFolderNameAndCount();
                    }

                    #endregion
                    //get the selecteddate in the bounds
                    if (value as string == View_Week)
                    {
                        // For Week only, the selected date is clamped into the calendar's visible
                        // range before the view type is changed.
                        if (controlCalendarPanel1.ControlCalendar.SelectedDate <
                            controlCalendarPanel1.ControlCalendar.VisiblePartStart)
                        {
                            controlCalendarPanel1.ControlCalendar.SelectedDate =
                                controlCalendarPanel1.ControlCalendar.VisiblePartStart;
                        }
                        else if (controlCalendarPanel1.ControlCalendar.SelectedDate >
                                 controlCalendarPanel1.ControlCalendar.VisiblePartEnd)
                        {
                            controlCalendarPanel1.ControlCalendar.SelectedDate =
                                controlCalendarPanel1.ControlCalendar.VisiblePartEnd;
                        }
                    }

                    #region Calendar UI

                    // Day and Month leave ShowUpcomingDays and ShowWorkDaysOnly untouched. Those
                    // flags only matter when CurrentView reads a Week view type.
                    switch (value as string)
                    {
                        case View_Day:
                            controlCalendarPanel1.ControlCalendar.ActualViewType = controlCalendar.ViewType.Day;
                            break;
                        case View_Week:
                            controlCalendarPanel1.ControlCalendar.ShowUpcomingDays = false;
                            controlCalendarPanel1.ControlCalendar.ActualViewType = controlCalendar.ViewType.Week;
                            controlCalendarPanel1.ControlCalendar.ShowWorkDaysOnly = false;
                            controlCalendarPanel1.ControlCalendar.ShowUpcomingDays = false;
                            break;
                        case View_WorkWeek:
                            controlCalendarPanel1.ControlCalendar.ShowUpcomingDays = false;
                            controlCalendarPanel1.ControlCalendar.ActualViewType = controlCalendar.ViewType.Week;
                            controlCalendarPanel1.ControlCalendar.ShowWorkDaysOnly = true;
                            controlCalendarPanel1.ControlCalendar.ShowUpcomingDays = false;
                            break;
                        case View_Month:
                            controlCalendarPanel1.ControlCalendar.ActualViewType = controlCalendar.ViewType.Month;
                            break;
                        case View_UpcomingDays:
                            controlCalendarPanel1.ControlCalendar.ShowUpcomingDays = true;
                            controlCalendarPanel1.ControlCalendar.ShowWorkDaysOnly = false;
                            controlCalendarPanel1.ControlCalendar.ActualViewType = controlCalendar.ViewType.Week;
                            break;
                    }

                    #endregion

                    #endregion

                    // After switching, observers receive the raw view value and then fresh counts
                    // from the presentation now showing.
                    OnEventOccurred(this, new MainViewControlEventArgs("ViewChanged", value));

                    int unread;
                    int total;
                    GetItemsCount(out unread, out total);

                    if (ItemsCountChanged != null)
                    {
                        // The sender is the visible presentation, so observers can tell which one
                        // the counts came from.
                        ItemsCountChanged(agendaView ? (object)controlEvents1 : controlCalendarPanel1.ControlCalendar, new ItemsCountChangedEventArgs(unread, total));
                    }
                    break;

                // The remaining commands go to whichever presentation is visible; both expose
                // matching operations.
                case FormMainCommand.SaveAs:
                {
                    if (controlEvents1.Visible)
                    {
                        controlEvents1.SaveAs(false);
                    }
                    else
                    {
                        controlCalendarPanel1.ControlCalendar.SaveAs(false);
                    }
                    break;
                }

                // Column configuration exists only for the list and is ignored while the calendar
                // shows.
                case FormMainCommand.ShowColumnsConfigForm:
                {
                    if (controlEvents1.Visible)
                    {
                        controlEvents1.ShowColumnsConfigForm();
                    }
                    break;
                }
                case FormMainCommand.Open:
                {
                    if (controlEvents1.Visible)
                    {
                        controlEvents1.Open(false);
                    }
                    else
                    {
                        controlCalendarPanel1.ControlCalendar.Open();
                    }
                    break;
                }

                // A value that is not a Folder reaches the target as null.
                case FormMainCommand.MoveToFolder:
                {
                    if (controlEvents1.Visible)
                    {
                        controlEvents1.MoveToFolder(value as Folder, false);
                    }
                    else
                    {
                        controlCalendarPanel1.ControlCalendar.MoveToFolder(value as Folder);
                    }
                    break;
                }

                case FormMainCommand.CopyToFolder:
                {
                    if (controlEvents1.Visible)
                    {
                        controlEvents1.CopyToFolder(value as Folder, false);
                    }
                    else
                    {
                        controlCalendarPanel1.ControlCalendar.CopyToFolder(value as Folder);
                    }
                    break;
                }


                case FormMainCommand.SaveAttachments:
                {
                    SaveAttachments();
                    break;
                }

                // The current UIUtils.IsFusePressed state is read at the moment of deletion and
                // passed through to both presentations.
                case FormMainCommand.Delete:
                {
                    if (controlEvents1.Visible)
                    {
                        controlEvents1.Delete(false, false, UIUtils.IsFusePressed);
                    }
                    else
                    {
                        controlCalendarPanel1.ControlCalendar.DeleteSelected(false, UIUtils.IsFusePressed);
                    }
                    break;
                }

                case FormMainCommand.Cut:
                {
                    if (controlEvents1.Visible)
                    {
                        controlEvents1.CutToClipboard();
                    }
                    else
                    {
                        controlCalendarPanel1.ControlCalendar.CutToClipboard();
                    }
                    break;
                }

                case FormMainCommand.Copy:
                {
                    if (controlEvents1.Visible)
                    {
                        controlEvents1.CopyToClipboard();
                    }
                    else
                    {
                        controlCalendarPanel1.ControlCalendar.CopyToClipboard();
                    }
                    break;
                }

                case FormMainCommand.Paste:
                {
                    if (controlEvents1.Visible)
                    {
                        controlEvents1.PasteFromClipboard();
                    }
                    else
                    {
                        controlCalendarPanel1.ControlCalendar.PasteFromClipboard();
                    }
                    break;
                }

                case FormMainCommand.Print:
                {
                    if (controlEvents1.Visible)
                    {
                        controlEvents1.PrintAll(true);
                    }
                    else
                    {
                        controlCalendarPanel1.ControlCalendar.PrintAll(true);
                    }
                    break;
                }

                case FormMainCommand.SelectAll:
                {
                    if (controlEvents1.Visible)
                    {
                        controlEvents1.SelectAll();
                    }
                    else
                    {
                        controlCalendarPanel1.ControlCalendar.SelectAll();
                    }
                    break;
                }
            }
        }

        #endregion

        /// <summary>
        /// Stops at the first selected item whose HasAttachments is true.
        /// </summary>
        protected bool HasAttachments(bool fromContextMenu)
        {
            return SelectedItems.FirstOrDefault(x => x.HasAttachments) != null;
        }

        /// <summary>
        /// async void: PerformCommand returns at the first await, before saving has finished.
        /// </summary>
        protected async void SaveAttachments()
        {
            await UI.Attachments.CommonOperations.SaveAttachmentsAsync(this.FindForm(), SelectedItems);
        }

        /// <summary>
        /// Returns an empty array when neither presentation is visible.
        /// </summary>
        public IEnumerable<EventItem> SelectedItems
        {
            get
            {
                if (controlEvents1.Visible)
                {
                    return controlEvents1.SelectedItems;
                }
                if (controlCalendarPanel1.Visible)
                {
                    return controlCalendarPanel1.ControlCalendar.SelectedEvents;
                }
                return new EventItem[0];
            }
        }

        /// <summary>
        /// Only the list regroups; the calendar is not touched.
        /// </summary>
        public void RefreshData()
        {
            controlEvents1.RefreshGroups();
        }

        /// <summary>
        /// The calendar panel header is one pixel shorter than the value; for example, 47 gives 46.
        /// </summary>
        public void SetHeaderHeight(int value)
        {
            controlCalendarPanel1.HeaderHeight = value - 1;
        }

        public event EventHandler<ItemsCountChangedEventArgs> ItemsCountChanged;

        public void GetItemsCount(out int unread, out int total)
        {
            if (controlEvents1.Visible)
            {
                controlEvents1.GetItemsCount(out unread, out total);
                return;
            }
            controlCalendarPanel1.ControlCalendar.GetItemsCount(out unread, out total);
        }

        /// <summary>
        /// Category members act on the visible presentation chosen by getCategorizableControl.
        /// </summary>
        public IEnumerable<ICategorizableItem> ActiveCategoriesItems
        {
            get { return getCategorizableControl().ActiveCategoriesItems; }
        }

        public IEnumerable<ICategorizableItem> SelectedCategoriesItems
        {
            get { return getCategorizableControl().SelectedCategoriesItems; }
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

        public event EventHandler SelectedItemsRefreshed;

        public event EventHandler SelectedItemsChanged;

        public event EventHandler<ViewProviderEventArgs> FolderChanged;

        /// <summary>
        /// Forwards with keepFilter false, so an existing list filter is dropped.
        /// </summary>
        public void SetFolder(IViewProvider provider, object tag = null)
        {
            SetFolder(provider, tag, false);
        }

        /// <summary>
        /// With the "agenda" tag the provider is cached for the list, and while a filter remains it
        /// is wrapped in a filtered provider labelled with the filter name. Without the tag the
        /// calendar gets the provider, and both the filter and the search provider are cleared. The
        /// header is refreshed in both cases.
        /// </summary>
        public void SetFolder(IViewProvider provider, object tag = null, bool keepFilter = false)
        {
            if (tag as string == "agenda")
            {
                cachedAgendaProvider = provider;
                if (!keepFilter)
                {
                    filter = null;
                }
                var viewProvider = provider;
                if (filter != null)
                {
                    var filterable = viewProvider as IFilterableViewProvider;
                    if (filterable != null)
                    {
                        viewProvider = filterable.CreateFilteredViewProvider(filter.Query);
                    }
                }
                controlEvents1.SetFolderAsync(viewProvider, filter?.Name);
            }
            else
            {
                filter = null;
                activeFilterFolder = null;
                cachedProvider = provider;
                controlCalendarPanel1.ControlCalendar.Folder = provider;
            }
            setFolderNameAndCount();
        }

        /// <summary>
        /// Both presentations share one folder for new items. The header name is derived from it,
        /// hence the refresh.
        /// </summary>
        public void SetFolderNew(Folder folderNew)
        {
            cachedFolderNew = folderNew;
            controlEvents1.FolderNew = folderNew;
            controlCalendarPanel1.ControlCalendar.FolderNew = folderNew;
            setFolderNameAndCount();
        }

        /// <summary>
        /// Only the list uses column settings.
        /// </summary>
        public void SetFolderColumns(Folder folderColumns)
        {
            cachedFolderColumns = folderColumns;
            controlEvents1.FolderColumns = folderColumns;
        }

        /// <summary>
        /// Lets callers wait on the list's pending folder load started by SetFolderAsync.
        /// </summary>
        public void WaitForSetFolderAsync()
        {
            controlEvents1.WaitForSetFolderAsync();
        }

        public bool CanPrintAll()
        {
            if (controlEvents1.Visible)
            {
                return controlEvents1.CanPrintAll;
            }
            return controlCalendarPanel1.ControlCalendar.CanPrintAll;
        }

        /// <summary>
        /// Depends only on the clipboard contents, not on the visible view: schedule data objects
        /// are accepted.
        /// </summary>
        public bool CanPaste(IDataObject clipboardObject)
        {
            return ScheduleDataObject.IsScheduleDataObject(clipboardObject);
        }

        public bool IsAnyItemSelected()
        {
            if (controlEvents1.Visible)
            {
                return controlEvents1.SelectedItemsCount > 0;
            }
            return controlCalendarPanel1.ControlCalendar.SelectedEvents.Count > 0;
        }

        /// <summary>
        /// Event items have no flag state, so both outputs are always false.
        /// </summary>
        public void GetFlaggedState(out bool hasFlagged, out bool hasUnflagged)
        {
            hasFlagged = false;
            hasUnflagged = false;
        }

        /// <summary>
        /// Shows search results while keeping the cached folders intact for ResetSearch. The
        /// current filter stays applied to the list when the provider is filterable, while the
        /// calendar gets the unfiltered provider. FindForm is cast directly to formMain, so the
        /// control must be hosted in one.
        /// </summary>
        public void SetSearch(string searchTerm, IViewProvider provider, Folder folderNew, Folder folderColumns)
        {
            filterAndFolderHeader.IsMainFormFiltered = true;
            controlEvents1.FolderNew = folderNew;
            controlCalendarPanel1.ControlCalendar.FolderNew = folderNew;
            controlEvents1.FolderColumns = folderColumns;
            activeFilterFolder = provider;

            var viewProvider = provider;
            if (filter != null)
            {
                var filterable = viewProvider as IFilterableViewProvider;
                if (filterable != null)
                {
                    viewProvider = filterable.CreateFilteredViewProvider(filter.Query);
                }
            }
            controlEvents1.SetFolderAsync(viewProvider, null);
            controlCalendarPanel1.ControlCalendar.Folder = provider;

            // The search text becomes a highlight query for the list. Text that fails to convert
            // clears the highlight instead of propagating the exception.
            try
            {
                var condition = QueryTextConverter.StringToQuery(searchTerm, ItemType.Event, ((formMain)FindForm()).GetDefaultCondition())?.Condition;
                controlEvents1.HighlightQuery = condition;
            }
            catch (QueryTextConverter.QueryConversionException)
            {
                controlEvents1.HighlightQuery = null;
            }
        }

        /// <summary>
        /// The LastActiveEvent of the search's column folder is copied into the cached one first,
        /// so the last active item survives the restore. New-item and column folders are set before
        /// the providers so the list and header use them. The non-agenda SetFolder clears the
        /// filter, so the list comes back unfiltered.
        /// </summary>
        public void ResetSearch()
        {
            filterAndFolderHeader.IsMainFormFiltered = false;
            activeFilterFolder = null;
            if (cachedFolderColumns != null)
            {
                cachedFolderColumns.LastActiveEvent = controlEvents1.FolderColumns?.LastActiveEvent;
            }
            controlEvents1.HighlightQuery = null;
            SetFolderNew(cachedFolderNew);
            SetFolderColumns(cachedFolderColumns);
            SetFolder(cachedProvider, null, true);
            SetFolder(cachedAgendaProvider, "agenda");
        }

        /// <summary>
        /// In the list the event simply becomes the current row. In the calendar, any view other
        /// than month switches to plain week, and ViewChanged is raised directly because the
        /// handler is invoked by hand here. For example, starting from Day view the calendar ends
        /// in Week view. The event is then selected and scrolled into view.
        /// </summary>
        public void SelectEvent(EventItem evnt)
        {
            if (controlEvents1.Visible)
            {
                controlEvents1.CurrentItem = evnt;
                return;
            }
            if (controlCalendarPanel1.ControlCalendar.ActualViewType != controlCalendar.ViewType.Month)
            {
                controlCalendarPanel1.ControlCalendar.ActualViewType = controlCalendar.ViewType.Week;
                controlCalendarPanel1.ControlCalendar.ShowUpcomingDays = false;
                controlCalendarPanel1.ControlCalendar.ShowWorkDaysOnly = false;
                ControlCalendar_ViewTypeChanged(false);
            }
            controlCalendarPanel1.ControlCalendar.SelectedEvent = evnt;
            controlCalendarPanel1.ControlCalendar.GoToEvent(evnt);
        }

        /// <summary>
        /// Returns the calendar panel while it is visible, otherwise the list.
        /// </summary>
        private ICategoryGroupEditable getCategorizableControl()
        {
            if (!controlCalendarPanel1.Visible)
            {
                return controlEvents1;
            }
            return controlCalendarPanel1;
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
        /// Counts from either child are forwarded with their original sender, and the header's
        /// folder count is updated afterwards.
        /// </summary>
        private void itemsCountObserver_ItemsCountChanged(object sender, ItemsCountChangedEventArgs e)
        {
            if (ItemsCountChanged != null)
            {
                ItemsCountChanged(sender, e);
            }
            setFolderNameAndCount();
        }

        /// <summary>
        /// Maps the calendar state back to a view name and raises ViewChanged. Unlike SetView it
        /// does not write the setting, and an unmatched view type sends an empty string.
        /// </summary>
        private void ControlCalendar_ViewTypeChanged(bool refreshvisibledays)
        {
            var view = string.Empty;
            switch (controlCalendarPanel1.ControlCalendar.ActualViewType)
            {
                case controlCalendar.ViewType.Day:
                    view = View_Day;
                    break;
                case controlCalendar.ViewType.Week:
                    if (controlCalendarPanel1.ControlCalendar.ShowUpcomingDays)
                    {
                        controlCalendarPanel1.ControlCalendar.ShowUpcomingDays = true;
                        view = View_UpcomingDays;
                    }
                    else if (controlCalendarPanel1.ControlCalendar.ShowWorkDaysOnly)
                    {
                        controlCalendarPanel1.ControlCalendar.ShowUpcomingDays = false;
                        view = View_WorkWeek;
                    }
                    else
                    {
                        controlCalendarPanel1.ControlCalendar.ShowUpcomingDays = false;
                        view = View_Week;
                    }
                    break;
                case controlCalendar.ViewType.Month:
                    view = View_Month;
                    break;
            }
            if (EventOccurred != null)
            {
                EventOccurred(this, new MainViewControlEventArgs("ViewChanged", view));
            }
        }

        /// <summary>
        /// Both children's selection events are re-raised with this control as sender, so
        /// subscribers see one source whichever view is active.
        /// </summary>
        private void ControlEvents1_SelectedItemsChanged(object sender, EventArgs e)
        {
            OnSelectedItemsChanged(this, EventArgs.Empty);
        }

        private void ControlEvents1_SelectedItemsRefreshed(object sender, EventArgs e)
        {
            SelectedItemsRefreshed?.Invoke(this, e);
        }

        private void ControlCalendarPanel1_SelectedEventsChanged(object sender, EventArgs e)
        {
            OnSelectedItemsChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Keeps the list as sender rather than substituting this control.
        /// </summary>
        private void ControlEvents1_FolderChanged(object sender, ViewProviderEventArgs e)
        {
            OnFolderChanged(sender, e);
        }

        public QueryCondition SubViewQuery
        {
            get { return null; }
        }

        public void SetViewModifiers(ViewModifiers viewModifiers)
        {
            controlEvents1.ViewModifiers = viewModifiers;
        }

        /// <summary>
        /// The filter is applied to the search provider when one is active; otherwise it is applied
        /// to cachedProvider, the provider last given to the calendar. A null filter, or a provider
        /// that cannot be filtered, reloads the list unfiltered and without a filter name.
        /// </summary>
        private void ControlEvents1_FilterChanged(object sender, Filter f)
        {
            filter = f;
            var provider = activeFilterFolder ?? cachedProvider;
            if (filter == null)
            {
                controlEvents1.SetFolderAsync(provider, null);
                return;
            }
            var filterable = provider as IFilterableViewProvider;
            if (filterable != null)
            {
                controlEvents1.SetFolderAsync(filterable.CreateFilteredViewProvider(filter.Query), filter.Name);
                return;
            }
            controlEvents1.SetFolderAsync(provider, null);
        }

        /// <summary>
        /// The header name comes from cachedFolderNew or else cachedProvider when that is a Folder;
        /// the cast makes both ?? operands the same type. For an aggregated provider, the first
        /// aggregated folder's name is used, or a resource string when there is none. The total is
        /// formatted with N0, so 1234 shows as "(1,234)" under an English culture. Anything else
        /// blanks both texts.
        /// </summary>
        private void setFolderNameAndCount()
        {
            int unread;
            int total;
            var folder = ((IViewProvider)cachedFolderNew ?? cachedProvider) as Folder;
            if (folder != null)
            {
                GetItemsCount(out unread, out total);
                filterAndFolderHeader.FolderName = folder.DisplayName;
                filterAndFolderHeader.FolderCount = $"({total:N0})";
                return;
            }
            var aggregated = cachedProvider as AggregatedFolderHelper;
            if (aggregated != null)
            {
                GetItemsCount(out unread, out total);
                filterAndFolderHeader.FolderName = aggregated.AggregatedFolders.FirstOrDefault()?.DisplayName ?? RenriVel.Resources.UI.Forms.Event;
                filterAndFolderHeader.FolderCount = $"({total:N0})";
                return;
            }
            filterAndFolderHeader.FolderName = filterAndFolderHeader.FolderCount = string.Empty;
        }

        /// <summary>
        /// Designer setup: creates the three children, applies their resource layout, and hooks the
        /// list's ItemsCountChanged, which the constructor does not.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlMainViewEvent));
            this.controlCalendarPanel1 = new RenriVel.UI.Controls.controlCalendarPanel();
            this.controlEvents1 = new controlEvents();
            this.filterAndFolderHeader = new ControlFilterAndFolderHeader();
            this.SuspendLayout();
            // 
            // controlCalendarPanel1
            // 
            resources.ApplyResources(this.controlCalendarPanel1, "controlCalendarPanel1");
            this.controlCalendarPanel1.HeaderHeight = 46;
            this.controlCalendarPanel1.Name = "controlCalendarPanel1";
            // 
            // controlEvents1
            // 
            this.controlEvents1.AllowDrop = true;
            this.controlEvents1.AutomaticallyResizeColumnsToFit = true;
            this.controlEvents1.Calendar = null;
            resources.ApplyResources(this.controlEvents1, "controlEvents1");
            this.controlEvents1.Editable = true;
            this.controlEvents1.FirstColumn = null;
            this.controlEvents1.FullRowSelect = false;
            this.controlEvents1.GridRowHeight = 19;
            this.controlEvents1.GridStyle = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.GridStyleFormat.Rows;
            this.controlEvents1.HandleShortcuts = false;
            this.controlEvents1.HighLightedFontStyle = FontStyleEx.Bold;
            this.controlEvents1.HighlightQuery = null;
            this.controlEvents1.Name = "controlEvents1";
            this.controlEvents1.RestoreLastSelectedItem = true;
            this.controlEvents1.ShowInAutomationControlView = false;
            this.controlEvents1.SubItemsContextMenuStrip = null;
            this.controlEvents1.ItemsCountChanged += new System.EventHandler<ItemsCountChangedEventArgs>(this.itemsCountObserver_ItemsCountChanged);
            // 
            // filterAndFolderHeader
            // 
            resources.ApplyResources(this.filterAndFolderHeader, "filterAndFolderHeader");
            this.filterAndFolderHeader.Name = "filterAndFolderHeader";
            this.filterAndFolderHeader.ShowInAutomationContentView = false;
            this.filterAndFolderHeader.ShowInAutomationControlView = false;
            this.filterAndFolderHeader.ShowToolStrip = false;
            // 
            // ControlMainViewEvent
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.controlCalendarPanel1);
            this.Controls.Add(this.controlEvents1);
            this.Controls.Add(this.filterAndFolderHeader);
            this.Name = "ControlMainViewEvent";
            this.ResumeLayout(false);
        }
    }
}
