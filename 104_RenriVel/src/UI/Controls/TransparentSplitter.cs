/*
 * Declares a SplitterEx that accepts a transparent back color, double-buffers its painting, and
 * repaints itself after every move.
 */
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.SplitterEx;

namespace RenriVel.UI.Controls
{
    public class TransparentSplitter : SplitterEx
    {
        public TransparentSplitter()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void OnSplitterMoved(SplitterEventArgs sevent)
        {
            base.OnSplitterMoved(sevent);

            // Runs after the base handler, so the splitter repaints at its new position.
            Invalidate();
        }
    }
}
