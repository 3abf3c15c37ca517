/*
 * Adapts a ThemedMonthCalendar to the MonthCalendarAutomationModel base that the automation
 * providers read. State such as the selected date, button bounds, names and the day grid is
 * fetched from the owner's automation accessor methods each time it is asked for. Actions such as
 * navigating, selecting a date or activating the header go to the owner's FromAutomation methods.
 * The owner's DateChanged and DateSelected events are relayed through OnDateChanged and
 * OnDateSelected from construction until Dispose detaches them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.DateTimePicker.Automation
{
    internal sealed class ThemedMonthCalendarAutomationModel
        : MonthCalendarAutomationModel
    {
        private readonly ThemedMonthCalendar owner;

        public ThemedMonthCalendarAutomationModel(ThemedMonthCalendar owner)
        {
            this.owner = owner;
            // These subscriptions keep the model reachable from the owner until Dispose removes
            // them.
            owner.DateChanged += Owner_DateChanged;
            owner.DateSelected += Owner_DateSelected;
        }

        public override Control Control
        {
            get { return owner; }
        }

        public override DateTime SelectedDate
        {
            get { return owner.SelectedDate; }
        }

        public override int MonthCount
        {
            // Only month view is exposed, as a single month; in other views there are no months
            // and so no day cells.
            get { return owner.IsMonthView ? 1 : 0; }
        }

        public override Rectangle PreviousButtonBounds
        {
            get { return owner.GetAutomationPreviousButtonBounds(); }
        }

        public override Rectangle NextButtonBounds
        {
            get { return owner.GetAutomationNextButtonBounds(); }
        }

        public override string PreviousButtonName
        {
            // The previous and next names are fixed English text, unlike the today name, which
            // comes from the owner.
            get { return "Previous"; }
        }

        public override string NextButtonName
        {
            get { return "Next"; }
        }

        public override Rectangle TodayButtonBounds
        {
            get { return owner.GetAutomationTodayBounds(); }
        }

        public override string TodayButtonName
        {
            get { return owner.GetAutomationTodayName(); }
        }

        public override bool CanActivateMonthHeader
        {
            get { return true; }
        }

        public override MonthCalendarAutomationMonth GetMonth(int index)
        {
            // Index 0 is the only valid month, and only in month view, which matches MonthCount;
            // anything else throws.
            if (index != 0 || !owner.IsMonthView)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            var grid = owner.GetAutomationGrid();
            var monthBounds = owner.GetAutomationMonthBounds();
            // The reported header area is the union of the header bounds and the whole month area,
            // so it covers both.
            var headerBounds = Rectangle.Union(
                owner.GetAutomationHeaderBounds(),
                monthBounds);

            return new MonthCalendarAutomationMonth(
                grid.MonthStart,
                owner.GetAutomationMonthName(),
                headerBounds,
                owner.GetAutomationHeaderTextBounds(),
                owner.GetAutomationWeekDaysBounds(),
                grid,
                owner.GetAutomationDayNames());
        }

        public override bool TryGetDate(
            Point location,
            out int monthIndex,
            out int cellIndex,
            out DateTime date)
        {
            // The month index is always 0. The cell index starts at -1 so that a failed lookup
            // leaves no valid cell.
            monthIndex = 0;
            cellIndex = -1;

            if (!owner.TryGetAutomationDateAt(location, out date))
            {
                return false;
            }

            // The owner may find a date at the point while the grid hit test still misses and
            // returns -1. The call then returns false even though date has been set.
            cellIndex = owner.GetAutomationGrid().HitTest(location);
            return cellIndex >= 0;
        }

        public override void Navigate(int direction)
        {
            owner.NavigateFromAutomation(direction);
        }

        public override void ActivateMonthHeader(int index)
        {
            // The index is ignored, since there is only one month header.
            owner.ActivateHeaderFromAutomation();
        }

        public override void SelectDate(DateTime date)
        {
            owner.SelectDateFromAutomation(date);
        }

        public override bool IsDateEnabled(DateTime date)
        {
            // The range is inclusive by calendar day of MinDate and MaxDate, but the argument is
            // compared with its time. A date carrying a time after midnight on the MaxDate day
            // therefore counts as disabled.
            return date >= owner.MinDate.Date && date <= owner.MaxDate.Date;
        }

        public override void Dispose()
        {
            owner.DateChanged -= Owner_DateChanged;
            owner.DateSelected -= Owner_DateSelected;
        }

        private void Owner_DateChanged(object sender, DateRangeEventArgs e)
        {
            OnDateChanged(e);
        }

        private void Owner_DateSelected(object sender, DateRangeEventArgs e)
        {
            OnDateSelected(e);
        }
    }
}
