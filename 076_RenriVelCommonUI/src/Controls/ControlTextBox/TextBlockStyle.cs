/*
 * Two drawing styles for a text block: Bubble or Underline.
 */
namespace RenriVel.Common.UI.Controls.ControlTextBox
{
	public enum TextBlockStyle
	{
		Bubble,
		Underline
	}
}
