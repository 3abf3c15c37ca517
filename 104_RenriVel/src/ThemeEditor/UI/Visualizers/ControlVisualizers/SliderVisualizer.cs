/*
 * Previews a slider with range 0 to 10 and its value at 4, four tenths of the range, at a width of
 * 250 before scaling.
 */
namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes a slider.
    /// </summary>
    public class SliderVisualizer : GenericControlVisualizer<RenriVel.Common.UI.Controls.ControlSlider>
    {
        /// <inheritdoc/>
        protected override RenriVel.Common.UI.Controls.ControlSlider CreateControl()
        {
            return new RenriVel.Common.UI.Controls.ControlSlider { Minimum = 0, Maximum = 10, Value = 4, Width = RenriVel.Common.UI.ScaleUtils.Scale(parentControl, 250) };
        }
    }
}
