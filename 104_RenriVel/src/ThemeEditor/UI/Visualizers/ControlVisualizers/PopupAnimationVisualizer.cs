/*
 * Previews the animated pop-up control with sample text at a design size of 250 by 60, which
 * ScaleUtils.Scale adjusts against the parent control before it is shown.
 */
namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes the animated pop-up.
    /// </summary>
    public class PopupAnimationVisualizer : GenericControlVisualizer<RenriVel.UI.Controls.ControlAnimatedPopUp>
    {
        /// <inheritdoc/>
        protected override RenriVel.UI.Controls.ControlAnimatedPopUp CreateControl()
        {
            return new RenriVel.UI.Controls.ControlAnimatedPopUp { Text = Resources.Visualizers.SampleText, Size = RenriVel.Common.UI.ScaleUtils.Scale(parentControl, new System.Drawing.Size(250, 60)) };
        }
    }
}
