using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.MonthCalendar;

namespace RenriVel.Common.UI.Controls.DateTimePicker.Automation
{
    /// <summary>
    /// Provides UIA model data for a composite date selection control.
    /// </summary>
    public abstract class MonthCalendarAutomationModel : IDisposable
    {
        /// <summary>
        /// Gets the control that owns this model.
        /// </summary>
        public abstract Control Control { get; }

        /// <summary>
        /// Gets the currently selected date.
        /// </summary>
        public abstract DateTime SelectedDate { get; }

        /// <summary>
        /// Gets the number of month tables exposed as top-level UIA elements.
        /// </summary>
        public abstract int MonthCount { get; }

        /// <summary>
        /// Gets a month descriptor by zero-based index.
        /// </summary>
        public abstract MonthCalendarAutomationMonth GetMonth(int index);

        /// <summary>
        /// Gets the previous month navigation button bounds in control client coordinates.
        /// </summary>
        public abstract Rectangle PreviousButtonBounds { get; }

        /// <summary>
        /// Gets the next month navigation button bounds in control client coordinates.
        /// </summary>
        public abstract Rectangle NextButtonBounds { get; }

        /// <summary>
        /// Gets the Today shortcut button bounds in control client coordinates.
        /// </summary>
        public virtual Rectangle TodayButtonBounds =>
            Rectangle.Empty;

        /// <summary>
        /// Gets the localized name of the previous month navigation button.
        /// </summary>
        public abstract string PreviousButtonName { get; }

        /// <summary>
        /// Gets the localized name of the next month navigation button.
        /// </summary>
        public abstract string NextButtonName { get; }

        /// <summary>
        /// Gets the localized name of the Today shortcut button.
        /// </summary>
        public virtual string TodayButtonName =>
            string.Empty;

        /// <summary>
        /// Gets a value indicating whether month header activation is supported.
        /// </summary>
        public virtual bool CanActivateMonthHeader =>
            false;

        /// <summary>
        /// Tries to resolve a day at a client-coordinate location.
        /// </summary>
        /// <param name="location">The point in control client coordinates.</param>
        /// <param name="monthIndex">The resolved month index when the location matches a day.</param>
        /// <param name="cellIndex">The resolved grid cell index when the location matches a day.</param>
        /// <param name="date">The resolved date when the location matches a day.</param>
        /// <returns><see langword="true"/> if the location matches a day; otherwise, <see langword="false"/>.</returns>
        public abstract bool TryGetDate(Point location, out int monthIndex, out int cellIndex, out DateTime date);

        /// <summary>
        /// Navigates the visible calendar range by one page.
        /// </summary>
        /// <param name="direction">The navigation direction. Values less than zero move backward; other values move forward.</param>
        public abstract void Navigate(int direction);

        /// <summary>
        /// Selects a date.
        /// </summary>
        /// <param name="date">The date to select.</param>
        public abstract void SelectDate(DateTime date);

        /// <summary>
        /// Gets a value indicating whether a date can be selected by keyboard.
        /// </summary>
        /// <param name="date">The date to inspect.</param>
        /// <returns><see langword="true"/> if the date can be selected; otherwise, <see langword="false"/>.</returns>
        public virtual bool IsDateEnabled(DateTime date) =>
            true;

        /// <summary>
        /// Selects today's date when it can be selected.
        /// </summary>
        public virtual void SelectToday() =>
            SelectDate(DateTime.Today);

        /// <summary>
        /// Activates a month header.
        /// </summary>
        /// <param name="index">The zero-based month index.</param>
        public virtual void ActivateMonthHeader(int index)
        {
        }

        /// <summary>
        /// Occurs when the active date changes.
        /// </summary>
        public event EventHandler<DateRangeEventArgs>? DateChanged;

        /// <summary>
        /// Occurs when a date is selected.
        /// </summary>
        public event EventHandler<DateRangeEventArgs>? DateSelected;

        /// <summary>
        /// Raises <see cref="DateChanged"/>.
        /// </summary>
        /// <param name="e">The arguments to use when raising the event.</param>
        protected void OnDateChanged(DateRangeEventArgs e) =>
            DateChanged?.Invoke(this, e);

        /// <summary>
        /// Raises <see cref="DateSelected"/>.
        /// </summary>
        /// <param name="e">The arguments to use when raising the event.</param>
        protected void OnDateSelected(DateRangeEventArgs e) =>
            DateSelected?.Invoke(this, e);

        /// <summary>
        /// Disposes the model resources.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }

    /// <summary>
    /// Describes a month shown in a composite date selection control.
    /// </summary>
    public readonly struct MonthCalendarAutomationMonth
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MonthCalendarAutomationMonth"/> structure.
        /// </summary>
        public MonthCalendarAutomationMonth(
            DateTime monthStart,
            string name,
            Rectangle bounds,
            Rectangle headerBounds,
            Rectangle weekDaysBounds,
            MonthCalendarGrid grid,
            string[] dayNames)
        {
            // MonthStart is the first date drawn in the table, which can fall before the first of
            // the month when the grid shows leading days.
            MonthStart = monthStart;
            Name = name;
            Bounds = bounds;
            HeaderBounds = headerBounds;
            WeekDaysBounds = weekDaysBounds;
            Grid = grid;
            // The array is stored as given, so its order must match the grid's column order for
            // header cell names to line up with day columns.
            DayNames = dayNames;
        }

        /// <summary>
        /// Gets the first date shown in the month table.
        /// </summary>
        public DateTime MonthStart { get; }

        /// <summary>
        /// Gets the visible month name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the month bounds in control client coordinates.
        /// </summary>
        public Rectangle Bounds { get; }

        /// <summary>
        /// Gets the month header bounds in control client coordinates.
        /// </summary>
        public Rectangle HeaderBounds { get; }

        /// <summary>
        /// Gets the week-day header bounds in control client coordinates.
        /// </summary>
        public Rectangle WeekDaysBounds { get; }

        /// <summary>
        /// Gets the date grid for the month.
        /// </summary>
        public MonthCalendarGrid Grid { get; }

        /// <summary>
        /// Gets localized week-day names in calendar week order.
        /// </summary>
        public string[] DayNames { get; }

        /// <summary>
        /// Gets the month table bounds in control client coordinates.
        /// </summary>
        public Rectangle TableBounds =>
            Rectangle.Union(WeekDaysBounds, Grid.Bounds);
    }
}
