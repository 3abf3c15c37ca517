/*
 * Shows an information bar carrying the sample text; MainFormInformationBarVisualizer inherits
 * this setup and adds the main window's colours.
 */
using RenriVel.UI.Controls;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes the information bar of a window, showing sample text.
    /// </summary>
    public class InformationBarVisualizer : GenericControlVisualizer<ControlInformationBar>
    {
        /// <inheritdoc/>
        public override void Visualize(RenriVel.ThemeEditor.UI.Controls.ControlPreviewPanel parent)
        {
            // Runs before the lines below, which size and fill control.
            base.Visualize(parent);

            // The width of 400 is scaled against the preview panel.
            control.Width = RenriVel.Common.UI.ScaleUtils.Scale(parent, 400);
            control.SetInformationBar(Resources.Visualizers.SampleText);
        }

        /// <inheritdoc/>
        protected override ControlInformationBar CreateControl()
        {
            return new ControlInformationBar();
        }
    }
}
