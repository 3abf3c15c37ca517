namespace RenriVel.Common.UI.Controls.ControlPanelSwitcher;

/// <summary>
/// Describes what should be shown on a tab.
/// </summary>
public enum TabDisplayStyle
{
	/// <summary>
	/// Tab will display only the image, no text.
	/// </summary>
	Image = 0,

	/// <summary>
	/// Tab will display only the text, no image.
	/// </summary>
	Text = 1,

	/// <summary>
	/// Tab will display both an image and a text.
	/// </summary>
	ImageAndText = 2,
}
