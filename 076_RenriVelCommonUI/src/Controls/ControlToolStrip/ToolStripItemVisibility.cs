namespace RenriVel.Common.UI.Controls.ControlToolStrip
{
	/// <summary>
	/// Whether a toolbar item is shown or hidden.
	/// </summary>
	public enum ToolStripItemVisibility
	{
		Show,
		Hide,
		// The names the toolbars of the views use.
		Visible = Show,
		Always = Show,
		Embedded = Show,
		Hidden = Hide
	}
}
