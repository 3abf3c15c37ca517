/*
 * Previews a vertical scroll bar; only its height is given, 200 scaled against the parent control,
 * and its width is not set here.
 */
namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes a vertical scroll bar.
    /// </summary>
    public class ScrollbarVisualizer : GenericControlVisualizer<RenriVel.Common.UI.Controls.ControlScrollbar.ControlVScrollBar>
    {
        /// <inheritdoc/>
        protected override RenriVel.Common.UI.Controls.ControlScrollbar.ControlVScrollBar CreateControl()
        {
            return new RenriVel.Common.UI.Controls.ControlScrollbar.ControlVScrollBar { Height = RenriVel.Common.UI.ScaleUtils.Scale(parentControl, 200) };
        }
    }
}
