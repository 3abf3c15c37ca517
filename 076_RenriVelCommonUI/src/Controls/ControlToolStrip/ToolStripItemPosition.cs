namespace RenriVel.Common.UI.Controls.ControlToolStrip
{
	/// <summary>
	/// Indicates where to display a <see cref="ToolStripItem"/>.
	/// </summary>
	public enum ToolStripItemPosition
	{
		/// <summary>
		/// The item will be displayed in the displayed in the <see cref="ToolStrip"/>.
		/// </summary>
		ShowInToolStrip,

		/// <summary>
		/// The item will not be shown in the <see cref="ToolStrip"/> but it will be in the 
		/// ToolStrip's more menu.
		/// </summary>
		ShowUnderMore,

		/// <summary>
		/// The item will not be shown in the <see cref="ToolStrip"/> nor will it be in the 
		/// ToolStrip's more menu.
		/// </summary>
		ShowNowhere,

	}
}
