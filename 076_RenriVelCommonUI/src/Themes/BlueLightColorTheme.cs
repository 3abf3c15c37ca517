using System.Drawing;

namespace RenriVel.Common.UI.Themes;

/// <summary>
/// The light theme ("bluelight") with blue accents: the default light colours, with the focus
/// borders, unread markers, group headers and links drawn in blue.
/// </summary>
public class BlueLightColorTheme : DefaultColorTheme
{
	public BlueLightColorTheme()
	{
		var blueColor = Color.FromArgb(0, 120, 215);
		var blueDarkColor = Color.FromArgb(0, 90, 158);

		this.FocusedInputControlBorder = blueColor;
		this.SearchBoxActiveBorderColor = blueColor;
		this.SpinningWheelForeground = blueColor;
		this.MessagesUnreadMarkerColor = blueColor;
		this.GroupHeaderForeground = blueDarkColor;
		this.MessagesMultilineTimeColor = blueDarkColor;
		this.MailHeaderForeground = blueDarkColor;
	}
}
