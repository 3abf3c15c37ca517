namespace RenriVel.Common.UI.Controls.ControlToolStrip
{
	/// <summary>
	/// What a toolbar button shows: its image, its text, or both.
	/// </summary>
	public enum ButtonDisplayStyle
	{
		Image,
		Text,
		ImageAndText,
		/// <summary>The image above the text.</summary>
		Vertical,
	}
}
