/*
 * Previews the progress bar with Value set to 66 and a design size of 250 by 20, each side scaled
 * separately through ScaleUtils against the parent control.
 */
namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes the progress bar, two thirds full.
    /// </summary>
    public class ProgressBarVisualizer : GenericControlVisualizer<RenriVel.UI.Controls.ControlProgressBar>
    {
        /// <inheritdoc/>
        protected override RenriVel.UI.Controls.ControlProgressBar CreateControl()
        {
            return new RenriVel.UI.Controls.ControlProgressBar { Value = 66, Width = RenriVel.Common.UI.ScaleUtils.Scale(parentControl, 250), Height = RenriVel.Common.UI.ScaleUtils.Scale(parentControl, 20) };
        }
    }
}
