namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes the menu button of a window: a tool strip button with a drop-down.
    /// </summary>
    public class MenuButtonVisualizer : ToolStripButtonVisualizer
    {
        public MenuButtonVisualizer()
            : base(ButtonStyle.Normal)
        {
        }
    }
}
