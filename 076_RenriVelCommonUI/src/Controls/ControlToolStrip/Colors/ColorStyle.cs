namespace RenriVel.Common.UI.Controls.ControlToolStrip.Colors
{
	/// <summary>
	/// Chooses whether a control takes its colours from the current theme or from the values set on
	/// it.
	/// </summary>
	public enum ColorStyle
	{
		UseThemeColors,
		UseColorsSpecified,
		// The palettes the buttons name: the theme's primary, its fore colour, light, overlay and blue.
		Primary, ForeColor, Light, Overlay, Blue
	}
}
