using RenriVel.ThemeEditor.UI.Controls;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes a tool strip button: the button of <see cref="ButtonVisualizer"/> drawn in the
    /// tool strip style.
    /// </summary>
    public class ToolStripButtonVisualizer : ButtonVisualizer
    {
        public ToolStripButtonVisualizer(ButtonStyle style)
            : base(style)
        {
        }

        /// <inheritdoc/>
        protected override void InitializeControl(ControlToolStripButtonWithState control)
        {
            base.InitializeControl(control);

            control.ToolStripStyle = true;
        }
    }
}
