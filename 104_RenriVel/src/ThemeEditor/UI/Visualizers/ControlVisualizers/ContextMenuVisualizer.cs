using RenriVel.Common.UI.Controls;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes a context menu, shown open inside the preview.
    /// </summary>
    public class ContextMenuVisualizer : GenericControlVisualizer<ContextMenuStripEx>
    {
        /// <inheritdoc/>
        protected override ContextMenuStripEx CreateControl()
        {
            // Not top level, so the menu can stand inside the preview panel.
            var menu = new ContextMenuStripEx { TopLevel = false };
            menu.Items.Add(Resources.DataProviders.Item1);
            menu.Items.Add(Resources.DataProviders.Item2);
            menu.Items.Add(new System.Windows.Forms.ToolStripSeparator());
            menu.Items.Add(Resources.DataProviders.Item3);
            menu.Visible = true;
            return menu;
        }
    }
}
