/*
 * Shows a check box control, which the generic control visualizer builds from the factory below.
 */
namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes a check box.
    /// </summary>
    public class CheckBoxVisualizer : GenericControlVisualizer<RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox>
    {
        /// <inheritdoc/>
        protected override RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox CreateControl()
        {
            // Auto-sized so the box fits its sample text.
            return new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox { Text = Resources.Visualizers.SampleText, AutoSize = true };
        }
    }
}
