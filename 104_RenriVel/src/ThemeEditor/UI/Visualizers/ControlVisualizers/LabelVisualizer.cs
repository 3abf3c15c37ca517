namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes a label.
    /// </summary>
    public class LabelVisualizer : GenericControlVisualizer<RenriVel.Common.UI.Controls.LabelEx>
    {
        /// <inheritdoc/>
        protected override RenriVel.Common.UI.Controls.LabelEx CreateControl()
        {
            return new RenriVel.Common.UI.Controls.LabelEx { Text = Resources.Visualizers.SampleText, AutoSize = true };
        }
    }
}
