using System.ComponentModel;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls
{
    /// <summary>
    /// The kit's context menu: a <see cref="ContextMenuStrip"/> that the theme renderer
    /// (ThemeToolStripRenderer) recognises to find the control it was opened for (for DPI scaling).
    /// </summary>
    public class ContextMenuStripEx : ContextMenuStrip
    {
        public ContextMenuStripEx()
        {
        }

        public ContextMenuStripEx(IContainer container)
            : base(container)
        {
        }
    }
}
