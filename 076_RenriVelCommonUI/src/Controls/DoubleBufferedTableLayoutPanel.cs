using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls
{
    /// <summary>
    /// A table layout panel painted through a back buffer, so that its cells do not flicker while
    /// they are redrawn (for example while the mouse moves over a grid of cells).
    /// </summary>
    public class DoubleBufferedTableLayoutPanel : TableLayoutPanel
    {
        public DoubleBufferedTableLayoutPanel()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }
    }
}
