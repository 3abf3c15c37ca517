/*
 * Shows a link label control holding the sample text, which the generic control visualizer builds
 * from the factory below.
 */
namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes a link.
    /// </summary>
    public class LinkVisualizer : GenericControlVisualizer<RenriVel.Common.UI.Controls.ControlLinkLabel.ControlLinkLabel>
    {
        /// <inheritdoc/>
        protected override RenriVel.Common.UI.Controls.ControlLinkLabel.ControlLinkLabel CreateControl()
        {
            // Auto-sized so the label fits its sample text.
            return new RenriVel.Common.UI.Controls.ControlLinkLabel.ControlLinkLabel { Text = Resources.Visualizers.SampleText, AutoSize = true };
        }
    }
}
