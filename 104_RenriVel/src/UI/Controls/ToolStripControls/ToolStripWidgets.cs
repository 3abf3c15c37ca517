/*
 * An expandable toolstrip button whose content is an empty zero-height panel, and whose click
 * raises Activated instead of the base click handling.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace RenriVel.UI.Controls.ToolStripControls
{
    [DesignerCategory("code")]
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.StatusStrip | ToolStripItemDesignerAvailability.ToolStrip)]
    public class ToolStripWidgets : ToolStripExpandableButton
    {
        public ToolStripWidgets()
            : base(new Panel() { Height = 0 })
        {
        }

        /// <summary>
        /// Base OnClick is not called, so Click subscribers are not notified.
        /// </summary>
        protected override void OnClick(System.EventArgs e)
        {
            if (Activated != null)
                Activated(this, e);
        }

        public event EventHandler<EventArgs> Activated;
    }
}
