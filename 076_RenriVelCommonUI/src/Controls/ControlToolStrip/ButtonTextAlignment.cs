/*
 * Orders the image and the text on a button, either way.
 */
namespace RenriVel.Common.UI.Controls.ControlToolStrip
{
	public enum ButtonTextAlignment
	{
		ImageBeforeText,
		TextBeforeImage
	}
}
