/*
 * Previews a toggle switch labelled with the sample text and auto-sized; its on or off state is
 * not set here, so it shows as the control starts.
 */
namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes a toggle switch.
    /// </summary>
    public class ToggleVisualizer : GenericControlVisualizer<RenriVel.Common.UI.Controls.ControlButtons.ControlToggle>
    {
        /// <inheritdoc/>
        protected override RenriVel.Common.UI.Controls.ControlButtons.ControlToggle CreateControl()
        {
            return new RenriVel.Common.UI.Controls.ControlButtons.ControlToggle { Text = Resources.Visualizers.SampleText, AutoSize = true };
        }
    }
}
