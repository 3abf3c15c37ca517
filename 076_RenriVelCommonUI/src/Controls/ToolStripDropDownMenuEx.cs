/*
 * Subclasses ToolStripDropDownMenu without changing any of its behaviour.
 */
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls;

public class ToolStripDropDownMenuEx : ToolStripDropDownMenu
{

    public ToolStripDropDownMenuEx() : base() { }

}
