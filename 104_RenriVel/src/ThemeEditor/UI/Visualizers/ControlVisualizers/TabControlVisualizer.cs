/*
 * Previews a standard Windows Forms tab control of 300 by 150 before scaling with two pages titled
 * from the resources; the first page added is the one shown selected.
 */
using System.Windows.Forms;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes a tab control with two pages.
    /// </summary>
    public class TabControlVisualizer : GenericControlVisualizer<TabControl>
    {
        /// <inheritdoc/>
        protected override TabControl CreateControl()
        {
            var tabControl = new TabControl { Size = RenriVel.Common.UI.ScaleUtils.Scale(parentControl, new System.Drawing.Size(300, 150)) };
            tabControl.TabPages.Add(Resources.Visualizers.Page1);
            tabControl.TabPages.Add(Resources.Visualizers.Page2);
            return tabControl;
        }
    }
}
