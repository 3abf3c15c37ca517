using System.Drawing;
using System.Windows.Forms;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Runtime.InteropServices;
using WinApi;
using RenriVel.Common.UI.Automation;
using RenriVel.Common.UI.Controls.MonthCalendar;

namespace RenriVel.Common.UI.Controls.DateTimePicker.Automation
{
    /// <summary>
    /// Exposes a composite date-selection control and its internal month tables to UI Automation.
    /// </summary>
    [ComVisible(true)]
    public sealed class MonthCalendarAutomationProvider : UiaRootControlBase<Control>, ISelectionProvider
    {
        /// <summary>
        /// The model is owned by this provider: Dispose disposes it as well, so it must not be
        /// shared with another provider.
        /// </summary>
        private readonly MonthCalendarAutomationModel model;
        /// <summary>
        /// Month and day providers are cached so that repeated lookups return the same object;
        /// header, table, week-day and button providers are created fresh on each request.
        /// </summary>
        private readonly Dictionary<int, MonthCalendarMonthAutomationProvider> monthProviders = new();
        /// <summary>
        /// Keys are grid positions rather than dates, so after the visible range changes, a cached
        /// provider at the same position represents a different date.
        /// </summary>
        private readonly Dictionary<(int MonthIndex, int CellIndex), MonthCalendarDayAutomationProvider> dayProviders = new();

        /// <summary>
        /// Holds the last known selection so that Model_DateChanged can tell which day lost the
        /// selection; it is refreshed only in that handler.
        /// </summary>
        private DateTime selectedDate;

        /// <summary>
        /// Initializes a new instance of the <see cref="MonthCalendarAutomationProvider"/> class.
        /// </summary>
        /// <param name="owner">The owner control.</param>
        /// <param name="model">The calendar model to expose.</param>
        public MonthCalendarAutomationProvider(Control owner, MonthCalendarAutomationModel model)
            : base(owner, AutomationControlTypes.Calendar)
        {
            this.model = model;
            // Taken before subscribing so the first DateChanged compares against the selection at
            // construction time.
            selectedDate = model.SelectedDate;
            model.DateChanged += Model_DateChanged;
            model.DateSelected += Model_DateSelected;
        }

        /// <summary>
        /// Returns a supported UIA pattern provider.
        /// </summary>
        /// <param name="patternId">The requested UIA pattern identifier.</param>
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public override object? GetPatternProvider(int patternId)
        {
            if (patternId == AutomationPatternIds.Selection)
            {
                return this;
            }

            return base.GetPatternProvider(patternId);
        }

        /// <summary>
        /// Gets the UIA element at a screen point.
        /// </summary>
        /// <param name="x">The screen X coordinate.</param>
        /// <param name="y">The screen Y coordinate.</param>
        public override IRawElementProviderFragment? ElementProviderFromPoint(double x, double y)
        {
            // The screen coordinates are truncated to whole pixels, for example 120.9 becomes 120,
            // before conversion to client coordinates.
            Point point = Owner.PointToClient(new Point((int)x, (int)y));
            if (model.PreviousButtonBounds.Contains(point))
            {
                return GetNavigationButton(next: false);
            }

            if (model.NextButtonBounds.Contains(point))
            {
                return GetNavigationButton(next: true);
            }

            // An empty rectangle means the model has no Today button, and Contains would never
            // match it anyway; the IsEmpty check keeps this consistent with GetRootChild.
            if (!model.TodayButtonBounds.IsEmpty && model.TodayButtonBounds.Contains(point))
            {
                return GetTodayButton();
            }

            // Months are tested in index order and each month checks header, then week days, then
            // grid, so overlapping bounds resolve to the first match.
            for (int i = 0; i < model.MonthCount; i++)
            {
                MonthCalendarAutomationMonth month = model.GetMonth(i);
                if (month.HeaderBounds.Contains(point))
                {
                    return new MonthCalendarMonthHeaderAutomationProvider(this, i);
                }

                if (month.WeekDaysBounds.Contains(point))
                {
                    return new MonthCalendarWeekDaysAutomationProvider(this, i)
                        .ElementProviderFromPoint(x, y);
                }

                if (month.Grid.Bounds.Contains(point))
                {
                    // HitTest may return an index outside the grid; GetDayProvider then returns
                    // null instead of throwing.
                    int cellIndex = month.Grid.HitTest(point);
                    return GetDayProvider(i, cellIndex);
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the UIA element that owns keyboard focus.
        /// </summary>
        public override IRawElementProviderFragment? GetFocus()
        {
            // Focus is reported only while the owner control holds keyboard focus; when no visible
            // cell holds the selected date, null is returned as well.
            if (!Owner.Focused)
            {
                return null;
            }

            return FindSelectedDayProvider();
        }

        /// <summary>
        /// Gets the navigated root child.
        /// </summary>
        /// <param name="direction">The navigation direction.</param>
        public override IRawElementProviderFragment? Navigate(NavigateDirection direction)
        {
            // Only the root's first and last children are resolved here; siblings are reached
            // through each child's own Navigate.
            return direction switch
            {
                NavigateDirection.FirstChild => GetRootChild(0),
                NavigateDirection.LastChild => GetRootChild(GetRootChildCount() - 1),
                _ => null
            };
        }

        /// <summary>
        /// Sets focus to the calendar control.
        /// </summary>
        public override void SetFocus() =>
            Owner.Focus();

        /// <summary>
        /// Gets a value indicating whether several days can be selected at once.
        /// </summary>
        public bool CanSelectMultiple =>
            false;

        /// <summary>
        /// Gets a value indicating whether a selection is required.
        /// </summary>
        public bool IsSelectionRequired =>
            false;

        /// <summary>
        /// Gets the selected day provider, when one is available.
        /// </summary>
        public IRawElementProviderSimple[] GetSelection()
        {
            MonthCalendarDayAutomationProvider? provider = FindSelectedDayProvider();
            return provider == null ? Array.Empty<IRawElementProviderSimple>() : new IRawElementProviderSimple[] { provider };
        }

        /// <summary>
        /// Gets or creates a month provider.
        /// </summary>
        /// <param name="index">The zero-based month index.</param>
        internal MonthCalendarMonthAutomationProvider GetMonthProvider(int index)
        {
            if (!monthProviders.TryGetValue(index, out MonthCalendarMonthAutomationProvider? provider))
            {
                provider = new MonthCalendarMonthAutomationProvider(this, index);
                monthProviders.Add(index, provider);
            }

            return provider;
        }

        /// <summary>
        /// Gets or creates a day provider.
        /// </summary>
        /// <param name="monthIndex">The zero-based month index.</param>
        /// <param name="cellIndex">The grid cell index.</param>
        internal MonthCalendarDayAutomationProvider? GetDayProvider(int monthIndex, int cellIndex)
        {
            // The uint casts turn negative indexes into large values, so a single comparison
            // rejects both below zero and past the end.
            if ((uint)monthIndex >= (uint)model.MonthCount)
            {
                return null;
            }

            var month = model.GetMonth(monthIndex);
            if ((uint)cellIndex >= (uint)month.Grid.CellCount)
            {
                return null;
            }

            var key = (monthIndex, cellIndex);
            if (!dayProviders.TryGetValue(key, out MonthCalendarDayAutomationProvider? provider))
            {
                provider = new MonthCalendarDayAutomationProvider(this, monthIndex, cellIndex);
                dayProviders.Add(key, provider);
            }

            return provider;
        }

        /// <summary>
        /// Gets the calendar model.
        /// </summary>
        internal MonthCalendarAutomationModel Model =>
            model;

        /// <summary>
        /// Gets a root-level child by its ordinal.
        /// </summary>
        internal IRawElementProviderFragment? GetRootChild(int index)
        {
            // Root child order is Previous button, months 1..MonthCount, Next button, then Today
            // when present. With two months: 0 Previous, 1-2 months, 3 Next, 4 Today.
            if (index == 0)
            {
                return GetNavigationButton(next: false);
            }

            if (index <= model.MonthCount)
            {
                return GetMonthProvider(index - 1);
            }

            if (index == model.MonthCount + 1)
            {
                return GetNavigationButton(next: true);
            }

            // Index MonthCount + 2 maps to Today only when the model exposes a Today button, which
            // matches GetRootChildCount.
            if (index == model.MonthCount + 2 && !model.TodayButtonBounds.IsEmpty)
            {
                return GetTodayButton();
            }

            return null;
        }

        /// <summary>
        /// Gets a stable child ordinal for a root child provider.
        /// </summary>
        internal int GetRootChildIndex(IRawElementProviderFragment provider)
        {
            // Must stay the inverse of GetRootChild, or sibling navigation between root children
            // skips or repeats elements.
            if (provider is MonthCalendarMonthAutomationProvider month)
            {
                return month.Index + 1;
            }

            if (provider is MonthCalendarButtonAutomationProvider button)
            {
                return button.Kind switch
                {
                    MonthCalendarButtonKind.Previous => 0,
                    MonthCalendarButtonKind.Next => model.MonthCount + 1,
                    _ => model.MonthCount + 2
                };
            }

            // -1 marks an unknown provider; the caller's plus or minus one then gives 0 or -2, so
            // navigating from it lands on the Previous button or on nothing.
            return -1;
        }

        /// <summary>
        /// Gets the provider representing the selected day.
        /// </summary>
        internal MonthCalendarDayAutomationProvider? FindSelectedDayProvider()
        {
            // The first cell whose date matches wins, so when the same date is drawn in two
            // adjacent months, the earlier month's cell is used.
            for (int monthIndex = 0; monthIndex < model.MonthCount; monthIndex++)
            {
                MonthCalendarGrid grid = model.GetMonth(monthIndex).Grid;
                for (int cellIndex = 0; cellIndex < grid.CellCount; cellIndex++)
                {
                    // Only the date parts are compared, so any time of day on SelectedDate is
                    // ignored.
                    if (grid.GetDate(cellIndex).Date == model.SelectedDate.Date)
                    {
                        return GetDayProvider(monthIndex, cellIndex);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Disposes the provider and model.
        /// </summary>
        public override void Dispose()
        {
            // The handlers are detached only on the first call, but the model is disposed on every
            // call, so the model's Dispose must tolerate repeated calls.
            if (!IsDisposed)
            {
                model.DateChanged -= Model_DateChanged;
                model.DateSelected -= Model_DateSelected;
            }

            model.Dispose();
            monthProviders.Clear();
            dayProviders.Clear();
            base.Dispose();
        }

        /// <summary>
        /// Two navigation buttons are always counted, plus one for Today when its bounds are not
        /// empty; for example three months with Today gives 6 children.
        /// </summary>
        private int GetRootChildCount() =>
            model.MonthCount + 2 + (!model.TodayButtonBounds.IsEmpty ? 1 : 0);

        private MonthCalendarButtonAutomationProvider GetNavigationButton(bool next) =>
            new MonthCalendarButtonAutomationProvider(this, next
                ? MonthCalendarButtonKind.Next
                : MonthCalendarButtonKind.Previous);

        private MonthCalendarButtonAutomationProvider GetTodayButton() =>
            new MonthCalendarButtonAutomationProvider(
                this,
                MonthCalendarButtonKind.Today);

        private void Model_DateChanged(object? sender, DateRangeEventArgs e)
        {
            // The stored selection is updated before the early return so it stays current even
            // when no events are raised.
            DateTime previousDate = selectedDate;
            selectedDate = model.SelectedDate;
            // Nothing is raised when the date did not change, when no UIA client is listening, or
            // after disposal.
            if (previousDate == selectedDate || !AutomationInteropProvider.ClientsAreListening || IsDisposed)
            {
                return;
            }

            // Either lookup can return null when that date is not visible; each event is then
            // raised only for the day that can be found.
            MonthCalendarDayAutomationProvider? previousDay = FindDayProvider(previousDate);
            MonthCalendarDayAutomationProvider? selectedDay = FindDayProvider(selectedDate);

            if (previousDay != null)
            {
                Win32.UiaRaiseAutomationPropertyChangedEvent(
                    previousDay,
                    AutomationPropertyIds.SelectionSelected,
                    was: true,
                    isNow: false);
            }

            if (selectedDay != null)
            {
                Win32.UiaRaiseAutomationPropertyChangedEvent(
                    selectedDay,
                    AutomationPropertyIds.SelectionSelected,
                    was: false,
                    isNow: true);
                // Selected-event order: first the old day's SelectionSelected becomes false, then
                // the new day's becomes true, then the SelectionItemSelected event.
                Win32.UiaRaiseAutomationEvent(selectedDay, AutomationEventIds.SelectionItemSelectedEvent);
            }
        }

        /// <summary>
        /// Reports a committed selection as an Invoke on the day cell whose date equals the event's
        /// start date.
        /// </summary>
        private void Model_DateSelected(object? sender, DateRangeEventArgs e)
        {
            if (IsDisposed || !AutomationInteropProvider.ClientsAreListening)
            {
                return;
            }

            MonthCalendarDayAutomationProvider? provider = FindDayProvider(e.Start);
            if (provider != null)
            {
                Win32.UiaRaiseAutomationEvent(provider, AutomationEventIds.InvokeInvokedEvent);
            }
        }

        /// <summary>
        /// Same scan as FindSelectedDayProvider, but for any date; only dates present in a visible
        /// grid produce a provider.
        /// </summary>
        private MonthCalendarDayAutomationProvider? FindDayProvider(DateTime date)
        {
            for (int monthIndex = 0; monthIndex < model.MonthCount; monthIndex++)
            {
                MonthCalendarGrid grid = model.GetMonth(monthIndex).Grid;
                for (int cellIndex = 0; cellIndex < grid.CellCount; cellIndex++)
                {
                    if (grid.GetDate(cellIndex).Date == date.Date)
                    {
                        return GetDayProvider(monthIndex, cellIndex);
                    }
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Exposes a month table in <see cref="MonthCalendarAutomationProvider"/>.
    /// </summary>
    [ComVisible(true)]
    public sealed class MonthCalendarMonthAutomationProvider :
        IRawElementProviderFragment,
        IRawElementProviderSimple
    {
        private readonly MonthCalendarAutomationProvider root;

        internal MonthCalendarMonthAutomationProvider(
            MonthCalendarAutomationProvider root,
            int index)
        {
            this.root = root;
            Index = index;
        }

        /// <summary>
        /// Gets the zero-based month index.
        /// </summary>
        internal int Index { get; }

        /// <summary>
        /// Gets the bounding rectangle for this month table.
        /// </summary>
        public UiaRect BoundingRectangle =>
            GetMonth().Bounds.ToScreenRectangle(root.Owner).ToUiaRect();

        /// <summary>
        /// Gets the fragment root provider.
        /// </summary>
        public IRawElementProviderFragmentRoot FragmentRoot =>
            root;

        /// <summary>
        /// Gets provider options for the month table.
        /// </summary>
        public ProviderOptions ProviderOptions =>
            ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;

        /// <summary>
        /// Gets the host raw element provider.
        /// </summary>
        public IRawElementProviderSimple? HostRawElementProvider =>
            null;

        /// <summary>
        /// Gets embedded fragment roots.
        /// </summary>
        public IRawElementProviderSimple[]? GetEmbeddedFragmentRoots() =>
            null;

        /// <summary>
        /// Gets a supported control pattern for the month table.
        /// </summary>
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public object? GetPatternProvider(int patternId) =>
            null;

        /// <summary>
        /// Gets a UIA property value.
        /// </summary>
        public object GetPropertyValue(int propertyId)
        {
            if (propertyId == AutomationPropertyIds.ControlType)
            {
                return AutomationControlTypes.Pane;
            }

            if (propertyId == AutomationPropertyIds.Name)
            {
                return GetMonth().Name;
            }

            if (propertyId == AutomationPropertyIds.IsOffscreen)
            {
                // Offscreen reflects only whether the owner control is visible, not whether this
                // month is scrolled or clipped out of view.
                return !root.Owner.Visible;
            }

            // Properties not handled here return null so UIA falls back to its defaults.
            return null!;
        }

        /// <summary>
        /// Gets the runtime identifier for this month provider.
        /// </summary>
        public int[] GetRuntimeId() =>
            new[] { 3, 100 + Index };

        /// <summary>
        /// Navigates relative to this month table.
        /// </summary>
        /// <param name="direction">The navigation direction.</param>
        public IRawElementProviderFragment? Navigate(NavigateDirection direction)
        {
            // A month has two children, its header first and its date table last; sibling
            // navigation defers to the root ordinal mapping.
            return direction switch
            {
                NavigateDirection.Parent => root,
                NavigateDirection.FirstChild => new MonthCalendarMonthHeaderAutomationProvider(root, Index),
                NavigateDirection.LastChild => new MonthCalendarTableAutomationProvider(root, Index),
                NavigateDirection.PreviousSibling => root.GetRootChild(root.GetRootChildIndex(this) - 1),
                NavigateDirection.NextSibling => root.GetRootChild(root.GetRootChildIndex(this) + 1),
                _ => null
            };
        }

        /// <summary>
        /// Sets focus to the owning calendar.
        /// </summary>
        public void SetFocus() =>
            root.Owner.Focus();

        private MonthCalendarAutomationMonth GetMonth() =>
            root.Model.GetMonth(Index);
    }

    /// <summary>
    /// Exposes the header of a month table in <see cref="MonthCalendarAutomationProvider"/>.
    /// </summary>
    [ComVisible(true)]
    public sealed class MonthCalendarMonthHeaderAutomationProvider :
        IRawElementProviderFragment,
        IRawElementProviderSimple,
        IInvokeProvider
    {
        private readonly MonthCalendarAutomationProvider root;
        private readonly int index;

        internal MonthCalendarMonthHeaderAutomationProvider(
            MonthCalendarAutomationProvider root,
            int index)
        {
            this.root = root;
            this.index = index;
        }

        /// <summary>
        /// Gets the bounding rectangle for this header.
        /// </summary>
        public UiaRect BoundingRectangle =>
            root.Model.GetMonth(index).HeaderBounds.ToScreenRectangle(root.Owner).ToUiaRect();

        /// <summary>
        /// Gets the fragment root provider.
        /// </summary>
        public IRawElementProviderFragmentRoot FragmentRoot =>
            root;

        /// <summary>
        /// Gets provider options for this header.
        /// </summary>
        public ProviderOptions ProviderOptions =>
            ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;

        /// <summary>
        /// Gets the host raw element provider.
        /// </summary>
        public IRawElementProviderSimple? HostRawElementProvider =>
            null;

        /// <summary>
        /// Gets embedded fragment roots.
        /// </summary>
        public IRawElementProviderSimple[]? GetEmbeddedFragmentRoots() =>
            null;

        /// <summary>
        /// Gets a supported control pattern for this header.
        /// </summary>
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public object? GetPatternProvider(int patternId)
        {
            // Invoke is offered only when the model allows header activation; otherwise the header
            // has no patterns.
            if (patternId != AutomationPatternIds.Invoke || !root.Model.CanActivateMonthHeader)
            {
                return null;
            }

            return this;
        }

        /// <summary>
        /// Gets a UIA property value for this header.
        /// </summary>
        public object GetPropertyValue(int propertyId)
        {
            if (propertyId == AutomationPropertyIds.ControlType)
            {
                return AutomationControlTypes.Button;
            }

            if (propertyId == AutomationPropertyIds.Name)
            {
                return root.Model.GetMonth(index).Name;
            }

            return null!;
        }

        /// <summary>
        /// Gets the runtime identifier for this header provider.
        /// </summary>
        public int[] GetRuntimeId() =>
            new[] { 3, 1000 + index };

        /// <summary>
        /// Navigates relative to this month header.
        /// </summary>
        /// <param name="direction">The navigation direction.</param>
        public IRawElementProviderFragment? Navigate(NavigateDirection direction)
        {
            return direction switch
            {
                NavigateDirection.Parent => root.GetMonthProvider(index),
                NavigateDirection.NextSibling => new MonthCalendarTableAutomationProvider(root, index),
                _ => null
            };
        }

        /// <summary>
        /// Sets focus to the owning calendar.
        /// </summary>
        public void SetFocus() =>
            root.Owner.Focus();

        /// <summary>
        /// Activates the month header.
        /// </summary>
        public void Invoke() =>
            root.Model.ActivateMonthHeader(index);
    }

    /// <summary>
    /// Exposes a month date table in <see cref="MonthCalendarAutomationProvider"/>.
    /// </summary>
    [ComVisible(true)]
    public sealed class MonthCalendarTableAutomationProvider :
        IRawElementProviderFragment,
        IRawElementProviderSimple,
        ITableProvider,
        IGridProvider
    {
        private readonly MonthCalendarAutomationProvider root;
        private readonly int index;

        internal MonthCalendarTableAutomationProvider(
            MonthCalendarAutomationProvider root,
            int index)
        {
            this.root = root;
            this.index = index;
        }

        /// <summary>
        /// Gets the bounding rectangle for this date table.
        /// </summary>
        public UiaRect BoundingRectangle =>
            GetMonth().TableBounds.ToScreenRectangle(root.Owner).ToUiaRect();

        /// <summary>
        /// Gets the fragment root provider.
        /// </summary>
        public IRawElementProviderFragmentRoot FragmentRoot =>
            root;

        /// <summary>
        /// Gets provider options for this date table.
        /// </summary>
        public ProviderOptions ProviderOptions =>
            ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;

        /// <summary>
        /// Gets the host raw element provider.
        /// </summary>
        public IRawElementProviderSimple? HostRawElementProvider =>
            null;

        /// <summary>
        /// Gets embedded fragment roots.
        /// </summary>
        public IRawElementProviderSimple[]? GetEmbeddedFragmentRoots() =>
            null;

        /// <summary>
        /// Gets a supported control pattern for this table.
        /// </summary>
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public object? GetPatternProvider(int patternId)
        {
            // One object serves both the Table and Grid patterns, since both share RowCount,
            // ColumnCount and GetItem.
            return patternId == AutomationPatternIds.Table || patternId == AutomationPatternIds.Grid ? this : null;
        }

        /// <summary>
        /// Gets a UIA property value for this table.
        /// </summary>
        public object GetPropertyValue(int propertyId)
        {
            if (propertyId == AutomationPropertyIds.ControlType)
            {
                return AutomationControlTypes.Table;
            }

            if (propertyId == AutomationPropertyIds.Name)
            {
                return GetMonth().Name;
            }

            return null!;
        }

        /// <summary>
        /// Gets the runtime identifier for this table provider.
        /// </summary>
        public int[] GetRuntimeId() =>
            new[] { 3, 2000 + index };

        /// <summary>
        /// Navigates relative to this date table.
        /// </summary>
        /// <param name="direction">The navigation direction.</param>
        public IRawElementProviderFragment? Navigate(NavigateDirection direction)
        {
            return direction switch
            {
                NavigateDirection.Parent => root.GetMonthProvider(index),
                NavigateDirection.FirstChild => new MonthCalendarWeekDaysAutomationProvider(root, index),
                NavigateDirection.LastChild => root.GetDayProvider(index, GetMonth().Grid.CellCount - 1),
                _ => null
            };
        }

        /// <summary>
        /// Sets focus to the owning calendar.
        /// </summary>
        public void SetFocus() =>
            root.Owner.Focus();

        /// <summary>
        /// Gets the element from a screen point.
        /// </summary>
        /// <param name="x">The screen X coordinate.</param>
        /// <param name="y">The screen Y coordinate.</param>
        public IRawElementProviderFragment? ElementProviderFromPoint(double x, double y)
        {
            Point point = root.Owner.PointToClient(new Point((int)x, (int)y));
            MonthCalendarAutomationMonth month = GetMonth();
            if (month.WeekDaysBounds.Contains(point))
            {
                return new MonthCalendarWeekDaysAutomationProvider(root, index).ElementProviderFromPoint(x, y);
            }

            // Points outside the week-day row are resolved by grid hit testing, and out-of-range
            // results yield null.
            int cellIndex = month.Grid.HitTest(point);
            return root.GetDayProvider(index, cellIndex);
        }

        /// <summary>
        /// Gets the traversal order of the table.
        /// </summary>
        public RowOrColumnMajor RowOrColumnMajor =>
            RowOrColumnMajor.RowMajor;

        /// <summary>
        /// Gets the row headers of the table.
        /// </summary>
        public IRawElementProviderSimple[] GetRowHeaders() =>
            Array.Empty<IRawElementProviderSimple>();

        /// <summary>
        /// Gets the week-day column headers of the table.
        /// </summary>
        public IRawElementProviderSimple[] GetColumnHeaders()
        {
            // Always seven column headers, one per weekday column, matching ColumnCount.
            var providers = new IRawElementProviderSimple[7];
            for (int i = 0; i < providers.Length; i++)
            {
                providers[i] = new MonthCalendarDayHeaderAutomationProvider(root, index, i);
            }

            return providers;
        }

        /// <summary>
        /// Gets the number of week rows in the table.
        /// </summary>
        public int RowCount =>
            GetMonth().Grid.RowCount;

        /// <summary>
        /// Gets the number of day columns in the table.
        /// </summary>
        public int ColumnCount =>
            7;

        /// <summary>
        /// Gets the day provider at a row and column.
        /// </summary>
        public IRawElementProviderSimple? GetItem(int row, int column)
        {
            if ((uint)row >= (uint)RowCount || (uint)column >= (uint)ColumnCount)
            {
                return null;
            }

            // Cells are numbered row by row: row 2, column 3 is cell 2 * 7 + 3 = 17.
            return root.GetDayProvider(index, row * ColumnCount + column);
        }

        private MonthCalendarAutomationMonth GetMonth() =>
            root.Model.GetMonth(index);
    }

    /// <summary>
    /// Exposes a month week-day header row in <see cref="MonthCalendarAutomationProvider"/>.
    /// </summary>
    [ComVisible(true)]
    public sealed class MonthCalendarWeekDaysAutomationProvider :
        IRawElementProviderFragment,
        IRawElementProviderSimple
    {
        private readonly MonthCalendarAutomationProvider root;
        private readonly int index;

        internal MonthCalendarWeekDaysAutomationProvider(
            MonthCalendarAutomationProvider root,
            int index)
        {
            this.root = root;
            this.index = index;
        }

        /// <summary>
        /// Gets the bounding rectangle for this week-day row.
        /// </summary>
        public UiaRect BoundingRectangle =>
            root.Model.GetMonth(index).WeekDaysBounds.ToScreenRectangle(root.Owner).ToUiaRect();

        /// <summary>
        /// Gets the fragment root provider.
        /// </summary>
        public IRawElementProviderFragmentRoot FragmentRoot =>
            root;

        /// <summary>
        /// Gets provider options for this week-day row.
        /// </summary>
        public ProviderOptions ProviderOptions =>
            ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;

        /// <summary>
        /// Gets the host raw element provider.
        /// </summary>
        public IRawElementProviderSimple? HostRawElementProvider =>
            null;

        /// <summary>
        /// Gets embedded fragment roots.
        /// </summary>
        public IRawElementProviderSimple[]? GetEmbeddedFragmentRoots() =>
            null;

        /// <summary>
        /// Gets a supported control pattern for this week-day row.
        /// </summary>
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public object? GetPatternProvider(int patternId) =>
            null;

        /// <summary>
        /// Gets a UIA property value for this week-day row.
        /// </summary>
        public object GetPropertyValue(int propertyId)
        {
            if (propertyId == AutomationPropertyIds.ControlType)
            {
                return AutomationControlTypes.Pane;
            }

            return null!;
        }

        /// <summary>
        /// Gets the runtime identifier for this week-day row provider.
        /// </summary>
        public int[] GetRuntimeId() =>
            new[] { 3, 3000 + index };

        /// <summary>
        /// Navigates relative to this week-day row.
        /// </summary>
        /// <param name="direction">The navigation direction.</param>
        public IRawElementProviderFragment? Navigate(NavigateDirection direction)
        {
            return direction switch
            {
                NavigateDirection.Parent => new MonthCalendarTableAutomationProvider(root, index),
                NavigateDirection.FirstChild => new MonthCalendarDayHeaderAutomationProvider(root, index, 0),
                NavigateDirection.LastChild => new MonthCalendarDayHeaderAutomationProvider(root, index, 6),
                NavigateDirection.NextSibling => root.GetDayProvider(index, 0),
                _ => null
            };
        }

        /// <summary>
        /// Sets focus to the owning calendar.
        /// </summary>
        public void SetFocus() =>
            root.Owner.Focus();

        /// <summary>
        /// Gets the element from a point within this row.
        /// </summary>
        internal IRawElementProviderFragment ElementProviderFromPoint(double x, double y)
        {
            Point point = root.Owner.PointToClient(new Point((int)x, (int)y));
            MonthCalendarAutomationMonth month = root.Model.GetMonth(index);
            // The column is found by scaling the offset into seven equal slices: with bounds Left
            // 10 and Width 140, X 75 gives (65 * 7) / 140 = 3. Points on the edge are clamped into
            // 0..6, and a zero or negative width maps to column 0.
            int column = month.WeekDaysBounds.Width <= 0
                ? 0
                : Math.Clamp((point.X - month.WeekDaysBounds.Left) * 7 / month.WeekDaysBounds.Width, 0, 6);
            return new MonthCalendarDayHeaderAutomationProvider(root, index, column);
        }
    }

    /// <summary>
    /// Exposes one weekday header cell in <see cref="MonthCalendarAutomationProvider"/>.
    /// </summary>
    [ComVisible(true)]
    public sealed class MonthCalendarDayHeaderAutomationProvider :
        IRawElementProviderFragment,
        IRawElementProviderSimple
    {
        private readonly MonthCalendarAutomationProvider root;
        private readonly int monthIndex;
        private readonly int column;

        internal MonthCalendarDayHeaderAutomationProvider(
            MonthCalendarAutomationProvider root,
            int monthIndex,
            int column)
        {
            this.root = root;
            this.monthIndex = monthIndex;
            this.column = column;
        }

        /// <summary>
        /// Gets the bounding rectangle for this weekday header.
        /// </summary>
        public UiaRect BoundingRectangle =>
            MonthCalendarGrid.GetCellBounds(root.Model.GetMonth(monthIndex).WeekDaysBounds, column, 0, 7, 1)
                .ToScreenRectangle(root.Owner)
                .ToUiaRect();

        /// <summary>
        /// Gets the fragment root provider.
        /// </summary>
        public IRawElementProviderFragmentRoot FragmentRoot =>
            root;

        /// <summary>
        /// Gets provider options for this weekday header.
        /// </summary>
        public ProviderOptions ProviderOptions =>
            ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;

        /// <summary>
        /// Gets the host raw element provider.
        /// </summary>
        public IRawElementProviderSimple? HostRawElementProvider =>
            null;

        /// <summary>
        /// Gets embedded fragment roots.
        /// </summary>
        public IRawElementProviderSimple[]? GetEmbeddedFragmentRoots() =>
            null;

        /// <summary>
        /// Gets a supported control pattern for this weekday header.
        /// </summary>
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public object? GetPatternProvider(int patternId) =>
            null;

        /// <summary>
        /// Gets a UIA property value for this weekday header.
        /// </summary>
        public object GetPropertyValue(int propertyId)
        {
            if (propertyId == AutomationPropertyIds.ControlType)
            {
                return AutomationControlTypes.Header;
            }

            if (propertyId == AutomationPropertyIds.Name)
            {
                // Column indexes 0..6 read DayNames directly, so the array needs at least seven
                // entries.
                return root.Model.GetMonth(monthIndex).DayNames[column];
            }

            return null!;
        }

        /// <summary>
        /// Gets the runtime identifier for this weekday header provider.
        /// </summary>
        public int[] GetRuntimeId() =>
            new[] { 3, 4000 + monthIndex * 7 + column };

        /// <summary>
        /// Navigates relative to this weekday header.
        /// </summary>
        /// <param name="direction">The navigation direction.</param>
        public IRawElementProviderFragment? Navigate(NavigateDirection direction)
        {
            return direction switch
            {
                NavigateDirection.Parent => new MonthCalendarWeekDaysAutomationProvider(root, monthIndex),
                NavigateDirection.PreviousSibling => column == 0
                    ? null
                    : new MonthCalendarDayHeaderAutomationProvider(root, monthIndex, column - 1),
                NavigateDirection.NextSibling => column == 6
                    ? null
                    : new MonthCalendarDayHeaderAutomationProvider(root, monthIndex, column + 1),
                _ => null
            };
        }

        /// <summary>
        /// Sets focus to the owning calendar.
        /// </summary>
        public void SetFocus() =>
            root.Owner.Focus();
    }
}
