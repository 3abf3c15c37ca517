/*
 * Exposes a toolbar and opens its editor for an owner window.
 */
using RenriVel.Common.UI.Controls.ControlToolStrip;
using System.Windows.Forms;

namespace RenriVel.UI
{
    public interface IToolStripEditable
    {
        ControlToolStrip ToolStrip { get; }
        void EditToolbar(IWin32Window owner);
    }
}
