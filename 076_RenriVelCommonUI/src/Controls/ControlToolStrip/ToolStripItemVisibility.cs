namespace RenriVel.Common.UI.Controls.ControlToolStrip
{
	/// <summary>
	/// Whether a toolbar item is shown or hidden.
	/// </summary>
	public enum ToolStripItemVisibility
	{
		Show,
		Hide,

	}
}
