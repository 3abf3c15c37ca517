/*
 * Shows the calendar wrapper control with the sample event folder loaded and the calendar's
 * context menu turned off. Unlike most visualizers here, it sets neither the panel border nor a
 * size.
 */
using RenriVel.ThemeEditor.UI.Controls;
using RenriVel.ThemeEditor.UI.DataProviders;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Control visualizer for calendar view
    /// </summary>
    public class CalendarVisualizer : GenericControlVisualizer<ControlCalendarVisualizer>
    {
        /// <inheritdoc/>
        public override void Visualize(RenriVel.ThemeEditor.UI.Controls.ControlPreviewPanel parent)
        {
            base.Visualize(parent);

            // Control.Calendar exists only after base.Visualize has created the control, so these
            // lines must come after that call.
            control.Calendar.AllowContextMenu = false;
            control.Calendar.Folder = EventsProvider.GetEventFolder();
        }

        /// <inheritdoc/>
        protected override ControlCalendarVisualizer CreateControl()
        {
            return new ControlCalendarVisualizer();
        }
    }
}
