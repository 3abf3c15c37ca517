using RenriVel.ThemeEditor.UI.DataProviders;
using RenriVel.UI.Controls.Calendar;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes the date selector of the calendar, marking the days of the demo events.
    /// </summary>
    public class DateSelectorVisualizer : GenericControlVisualizer<ControlDateSelector>
    {
        /// <inheritdoc/>
        public override void Visualize(RenriVel.ThemeEditor.UI.Controls.ControlPreviewPanel parent)
        {
            base.Visualize(parent);

            control.Folder = EventsProvider.GetEventFolder();
            control.Size = RenriVel.Common.UI.ScaleUtils.Scale(parent, new System.Drawing.Size(250, 250));
        }

        /// <inheritdoc/>
        protected override ControlDateSelector CreateControl()
        {
            return new ControlDateSelector();
        }
    }
}
