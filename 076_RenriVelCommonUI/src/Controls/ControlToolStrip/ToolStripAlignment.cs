namespace RenriVel.Common.UI.Controls.ControlToolStrip
{
	/// <summary>
	/// Indicates the <see cref="ToolStrip"/>'s alignment.
	/// </summary>
	public enum ToolStripAlignment
	{
		/// <summary>
		/// If the <see cref="ExpandableToolStrip"/> is horizontal, it will be aligned to the left, if it is vertical, 
		/// it will be aligned to the top.
		/// </summary>
		LeftOrTop,

		/// <summary>
		/// If the <see cref="ExpandableToolStrip"/> is horizontal, it will be aligned to the right, if it is vertical, 
		/// it will be aligned to the bottom.
		/// </summary>
		RightOrBottom,

		/// <summary>
		/// The <see cref="ExpandableToolStrip"/> will be aligned to the middle of its parent.
		/// </summary>
		Center,

		/// <summary>
		/// The <see cref="ExpandableToolStrip"/> will be stretched.
		/// </summary>
		Stretch
	}
}
