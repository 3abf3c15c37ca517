namespace RenriVel.Common.UI.Controls.ControlToolStrip
{
	/// <summary>
	/// Indicates the direction of the items in a <see cref="ToolStrip"/>.
	/// </summary>
	public enum ToolStripDirection
	{
		/// <summary>
		/// The <see cref="ToolStrip"/> items will be displayed horzontally.
		/// </summary>
		Horizontal,

		/// <summary>
		/// The <see cref="ToolStrip"/> items will be displayed vertically.
		/// </summary>
		Vertical
	}
}
