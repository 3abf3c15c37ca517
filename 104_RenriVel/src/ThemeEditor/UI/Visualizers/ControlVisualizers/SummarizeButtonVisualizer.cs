/*
 * Previews the summarize button, auto-sized to the sample text; its one constructor argument is
 * passed as null here.
 */
using RenriVel.UI.Controls;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes the summarize button.
    /// </summary>
    public class SummarizeButtonVisualizer : GenericControlVisualizer<ControlButtonSummarize>
    {
        /// <inheritdoc/>
        protected override ControlButtonSummarize CreateControl()
        {
            return new ControlButtonSummarize(null) { Text = Resources.Visualizers.SampleText, AutoSize = true };
        }
    }
}
