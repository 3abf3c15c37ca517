using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.ControlToolStrip
{
    /// <summary>
    /// A general button without a background of its own: what lies under it shows through except
    /// where the button colours the theme gives it (its summarize button colours) paint.
    /// </summary>
    public class ControlButtonTransparent : ControlToolStripButton
    {
        public ControlButtonTransparent()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
        }
    }
}
