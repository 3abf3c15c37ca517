namespace RenriVel.Common.UI.Controls.ControlToolStrip
{
	/// <summary>
	/// A named group of tool strip items; an item joins it through <see cref="ToolStripItem.GroupKey"/>.
	/// The order of a strip's <see cref="ControlToolStrip.ItemGroups"/> is the order of the groups.
	/// </summary>
	public class ToolStripItemGroup
	{
		public string GroupName { get; set; } = "";

		public override string ToString() => GroupName;
	}
}
