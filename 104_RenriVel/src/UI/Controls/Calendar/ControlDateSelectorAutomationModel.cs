/*
 * Adapts a ControlDateSelector to the shared MonthCalendarAutomationModel. Queries for geometry,
 * month layout and selection are passed straight to the owner's automation getters, and navigation
 * and date selection go back to the owner. Three owner events are relayed to the base class's
 * OnDateChanged and OnDateSelected as single-day ranges. The constructor subscribes to those
 * events and Dispose unsubscribes, so the owner holds a reference to this model until Dispose is
 * called.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.DateTimePicker.Automation;
using RenriVel.Common.UI.Controls.MonthCalendar;

namespace RenriVel.UI.Controls.Calendar
{
    /// <summary>
    /// Maps the reusable calendar model to the concrete app calendar controls.
    /// </summary>
    internal sealed class ControlDateSelectorAutomationModel : MonthCalendarAutomationModel
    {
        /// <summary>
        /// The one control that is both queried and subscribed to; it is fixed for the model's
        /// lifetime.
        /// </summary>
        private readonly ControlDateSelector owner;

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlDateSelectorAutomationModel"/> class.
        /// </summary>
        /// <param name="owner">Date selector model owner.</param>
        public ControlDateSelectorAutomationModel(ControlDateSelector owner)
        {
            this.owner = owner;
            owner.DateChanged += this.Owner_DateChanged;
            owner.AutomationSelectionChanged += this.Owner_AutomationSelectionChanged;
            owner.AutomationDateSelected += this.Owner_AutomationDateSelected;
        }

        /// <inheritdoc />
        public override Control Control => this.owner;

        /// <inheritdoc />
        public override DateTime SelectedDate => this.owner.AutomationSelectedDate;

        /// <inheritdoc />
        public override int MonthCount => this.owner.GetAutomationMonthCount();

        /// <inheritdoc />
        public override Rectangle PreviousButtonBounds => this.owner.GetAutomationPreviousButtonBounds();

        /// <inheritdoc />
        public override Rectangle NextButtonBounds => this.owner.GetAutomationNextButtonBounds();

        /// <inheritdoc />
        public override string PreviousButtonName => "Previous";

        /// <inheritdoc />
        public override string NextButtonName => "Next";

        /// <inheritdoc />
        public override MonthCalendarAutomationMonth GetMonth(int index)
        {
            return this.owner.GetAutomationMonth(index);
        }

        /// <inheritdoc />
        public override bool TryGetDate(Point location, out int monthIndex, out int cellIndex, out DateTime date)
        {
            // The months are scanned in index order and the first grid that reports a date wins.
            // Because monthIndex is the loop variable, on a hit it already holds the matching
            // month's index. MonthCount is read from the owner again on each pass.
            for (monthIndex = 0; monthIndex < this.MonthCount; monthIndex++)
            {
                MonthCalendarGrid grid = this.owner.GetAutomationMonth(monthIndex).Grid;
                if (grid.TryGetDate(location, out date))
                {
                    // The cell index comes from a second hit test on the same point in the grid
                    // that matched.
                    cellIndex = grid.HitTest(location);
                    return true;
                }
            }

            // After a full miss the loop leaves monthIndex equal to MonthCount, so every out value
            // is reset to a sentinel. This also gives date a value when MonthCount is zero and the
            // loop never runs.
            monthIndex = -1;
            cellIndex = -1;
            date = DateTime.MinValue;
            return false;
        }

        /// <inheritdoc />
        public override void Navigate(int direction)
        {
            this.owner.NavigateFromAutomation(direction);
        }

        /// <inheritdoc />
        public override void SelectDate(DateTime date)
        {
            this.owner.SelectDateFromAutomation(date);
        }

        /// <inheritdoc />
        public override void Dispose()
        {
            // These must name the same three handlers the constructor added; otherwise the owner
            // keeps this model alive.
            this.owner.DateChanged -= this.Owner_DateChanged;
            this.owner.AutomationSelectionChanged -= this.Owner_AutomationSelectionChanged;
            this.owner.AutomationDateSelected -= this.Owner_AutomationDateSelected;
        }

        private void Owner_DateChanged(object sender, DateTime date)
        {
            // The single date becomes a range whose start and end are equal.
            this.OnDateChanged(new DateRangeEventArgs(date, date));
        }

        private void Owner_AutomationSelectionChanged(object sender, EventArgs e)
        {
            // This event carries no date, so the owner's current automation selection is read and
            // reported as a change, not a selection.
            this.OnDateChanged(new DateRangeEventArgs(this.owner.AutomationSelectedDate, this.owner.AutomationSelectedDate));
        }

        private void Owner_AutomationDateSelected(object sender, DateTime date)
        {
            // Unlike the two handlers above, this one raises DateSelected rather than DateChanged.
            this.OnDateSelected(new DateRangeEventArgs(date, date));
        }
    }
}
