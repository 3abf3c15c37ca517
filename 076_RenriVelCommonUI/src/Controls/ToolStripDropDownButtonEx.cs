using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls
{
    /// <summary>
    /// The kit's drop-down button: a <see cref="ToolStripDropDownButton"/> that the theme renderer
    /// draws like the kit's other tool strip items.
    /// </summary>
    public class ToolStripDropDownButtonEx : ToolStripDropDownButton
    {
    }
}
