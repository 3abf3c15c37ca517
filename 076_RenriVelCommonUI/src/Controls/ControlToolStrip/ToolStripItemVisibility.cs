namespace RenriVel.Common.UI.Controls.ControlToolStrip
{
	/// <summary>
	/// Whether a toolbar item is shown or hidden.
	/// </summary>
	public enum ToolStripItemVisibility
	{
		Show,
		Hide,
		Embedded = Show,

		// The other names callers give the same two states.
		Visible = Show, Always = Show, AlwaysVisible = Show, Full = Show, Default = Show,
		Hidden = Hide, Never = Hide, Collapsed = Hide, Gone = Hide, ForcedHidden = Hide, Disabled = Hide
	}
}
