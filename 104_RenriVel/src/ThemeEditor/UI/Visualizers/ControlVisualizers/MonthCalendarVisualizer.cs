namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes the month calendar of the date pickers.
    /// </summary>
    public class MonthCalendarVisualizer : GenericControlVisualizer<RenriVel.UI.Controls.Calendar.ThemedMonthCalendar>
    {
        /// <inheritdoc/>
        protected override RenriVel.UI.Controls.Calendar.ThemedMonthCalendar CreateControl()
        {
            return new RenriVel.UI.Controls.Calendar.ThemedMonthCalendar(true);
        }
    }
}
