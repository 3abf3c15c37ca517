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

	/// <summary>
	/// No tabs are drawn; the panels are switched from outside (e.g. a bound tool strip).
	/// </summary>
	None = 3,

	/// <summary>
	/// Each tab shows its panel's position, counting from 1.
	/// </summary>
	Numbered = 4,

	/// <summary>
	/// Only the current panel's tab is shown (its text), with a drop-down switch listing all panels.
	/// </summary>
	DropDown = 5,

	/// <summary>
	/// Text tabs drawn with rounded upper corners.
	/// </summary>
	RoundedCorners = 6,
}
