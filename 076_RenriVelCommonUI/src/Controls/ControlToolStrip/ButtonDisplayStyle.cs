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
		// The style a button has unless it is given one.
		Default = ImageAndText,
		// The older names of the same styles.
		ImageOnly = Image,
		TextOnly = Text,
		Both = ImageAndText
	}
}
