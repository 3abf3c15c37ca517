/*
 * Previews a radio button in its checked state, labelled with the sample text and auto-sized to
 * fit it, so the checked colours of the theme show.
 */
using RenriVel.Common.UI.Controls.ControlButtons;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes a checked radio button.
    /// </summary>
    public class RadioButtonVisualizer : GenericControlVisualizer<ControlRadioButton>
    {
        /// <inheritdoc/>
        protected override ControlRadioButton CreateControl()
        {
            return new ControlRadioButton { Text = Resources.Visualizers.SampleText, AutoSize = true, Checked = true };
        }
    }
}
