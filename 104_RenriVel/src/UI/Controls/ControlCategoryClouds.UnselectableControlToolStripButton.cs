/*
 * Defines a ControlToolStripButton whose constructor turns off the Selectable control style, so
 * the button cannot receive focus.
 */
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Storage;

namespace RenriVel.UI.Controls
{
    public class UnselectableControlToolStripButton : ControlToolStripButton
    {
        public UnselectableControlToolStripButton()
        {
            SetStyle(ControlStyles.Selectable, false);
        }
    }
}
