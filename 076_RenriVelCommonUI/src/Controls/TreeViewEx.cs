using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls
{
	/// <summary>The kit's tree view, base of the owner-drawn trees.</summary>
	public class TreeViewEx : TreeView
	{
	}
}
