/*
 * Shows a captioned group box control, sized for the preview panel.
 */
namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes a group box with a caption.
    /// </summary>
    public class GroupboxVisualizer : GenericControlVisualizer<RenriVel.Common.UI.Controls.GroupBoxEx>
    {
        /// <inheritdoc/>
        protected override RenriVel.Common.UI.Controls.GroupBoxEx CreateControl()
        {
            // The 250 by 150 size is scaled through ScaleUtils against parentControl.
            return new RenriVel.Common.UI.Controls.GroupBoxEx { Text = Resources.Visualizers.Caption, Size = RenriVel.Common.UI.ScaleUtils.Scale(parentControl, new System.Drawing.Size(250, 150)) };
        }
    }
}
