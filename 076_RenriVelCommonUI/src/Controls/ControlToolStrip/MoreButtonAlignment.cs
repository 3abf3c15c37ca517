namespace RenriVel.Common.UI.Controls.ControlToolStrip
{
	/// <summary>
	/// Indicates the alignment of the more button.
	/// </summary>
	public enum MoreButtonAlignment
	{
		/// <summary>
		/// The more button's alignment is dependent to the view type of the <see cref="ExpandableToolStrip"/>.
		/// In case of a horizontal <see cref="ExpandableToolStrip"/>, the <see cref="MoreButtonAlignment"/> is 
		/// <see cref="ToolStripDirection.Vertical"/>. In case of a vertical <see cref="ExpandableToolStrip"/>, the 
		/// <see cref="MoreButtonAlignment"/> is <see cref="ToolStripDirection.Horizontal"/>.
		/// </summary>
		Far,

		/// <summary>
		/// The more button's alignment is dependent to the view type of the <see cref="ExpandableToolStrip"/>.
		/// In case of a horizontal <see cref="ExpandableToolStrip"/>, the <see cref="MoreButtonAlignment"/> is 
		/// <see cref="ToolStripDirection.Horizontal"/>. In case of a vertical <see cref="ExpandableToolStrip"/>, the 
		/// <see cref="MoreButtonAlignment"/> is <see cref="ToolStripDirection.Vertical"/>.
		/// </summary>
		Near,

		/// <summary>
		/// The more button takes the whole width of a vertical strip.
		/// </summary>
		Stretch
	}
}
