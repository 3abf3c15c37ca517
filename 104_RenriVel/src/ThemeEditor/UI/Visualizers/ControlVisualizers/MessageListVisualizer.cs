namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes the message list of the main window: a main-window grid of demo rows.
    /// </summary>
    public class MessageListVisualizer : DataGridVisualizer
    {
        public MessageListVisualizer()
            : base(DataGridStyle.MainForm)
        {
        }
    }
}
