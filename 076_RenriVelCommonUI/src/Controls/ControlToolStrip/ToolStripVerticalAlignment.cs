namespace RenriVel.Common.UI.Controls.ControlToolStrip
{
	/// <summary>
	/// Indicates the vertical alignment of an item.
	/// </summary>
	public enum ToolStripVerticalAlignment
	{
		/// <summary>
		/// The item will be aligned to top.
		/// </summary>
		TopOrLeft,

		/// <summary>
		/// The item will be aligned to center.
		/// </summary>
		Center,

		/// <summary>
		/// The item will be aligned to bottom.
		/// </summary>
		BotttomOrRight,

		/// <summary>
		/// The items take the whole height of a horizontal strip, the whole width of a vertical one.
		/// </summary>
		Stretch
	}
}
