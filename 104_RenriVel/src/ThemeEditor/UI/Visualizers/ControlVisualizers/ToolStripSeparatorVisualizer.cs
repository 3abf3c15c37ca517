/*
 * Previews a tool strip separator by placing it between two buttons on a Windows Forms tool strip
 * that is undocked, auto-sized and without a grip.
 */
using System.Windows.Forms;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes the separator of a tool strip, between two buttons.
    /// </summary>
    public class ToolStripSeparatorVisualizer : GenericControlVisualizer<ToolStrip>
    {
        /// <inheritdoc/>
        protected override ToolStrip CreateControl()
        {
            // Dock None keeps the strip from stretching across the preview panel.
            var toolStrip = new ToolStrip { Dock = DockStyle.None, GripStyle = ToolStripGripStyle.Hidden, AutoSize = true };
            toolStrip.Items.Add(new ToolStripButton(Resources.DataProviders.Item1));
            toolStrip.Items.Add(new ToolStripSeparator());
            toolStrip.Items.Add(new ToolStripButton(Resources.DataProviders.Item2));
            return toolStrip;
        }
    }
}
