/*
 * Plain values, not flags: IconAndText is 2, not Icon combined.
 */
namespace RenriVel.Common.UI.Controls.ControlTreeView
{
	public enum TreeViewUseTintedColorFor
	{
		None = 0,
		Icon = 1,
		IconAndText = 2
	}
}
