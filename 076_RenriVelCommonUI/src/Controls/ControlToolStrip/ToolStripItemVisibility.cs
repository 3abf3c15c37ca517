namespace RenriVel.Common.UI.Controls.ControlToolStrip
{
	/// <summary>
	/// Whether a toolbar item is shown or hidden.
	/// </summary>
	public enum ToolStripItemVisibility
	{
		Show,
		Hide,
		// Shown only on demand (e.g. an empty classification tab); the strip lays it out as hidden.
		Minimized,

	}
}
