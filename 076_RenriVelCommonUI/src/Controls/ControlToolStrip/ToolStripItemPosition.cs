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

		Toolbar = ShowInToolStrip,
		// The other names the forms give the same places: on the strip, under the more menu.
		Start = ShowInToolStrip, Left = ShowInToolStrip, Normal = ShowInToolStrip, Default = ShowInToolStrip, Secondary = ShowUnderMore,
		Push = ShowUnderMore, Middle = ShowUnderMore, Right = ShowUnderMore, Dropdown = ShowUnderMore,
		Menu = ShowUnderMore, Overflow = ShowUnderMore, End = ShowUnderMore, Move = ShowUnderMore
	}
}
