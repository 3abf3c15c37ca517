/*
 * Read-only colour set a toolstrip button is drawn with, one value per interaction state: normal,
 * hover, pressed, checked and disabled. Each state gets a back colour, a text colour, a border
 * colour, a flag for whether the image is inverted, and an image tint colour, so the interface has
 * twenty-five getters. The Description attributes supply the text a property grid shows for each
 * property. IButtonColors and IButtonUnderlinedColors extend this set, so every implementer of
 * those must supply all of these too.
 */
using System.ComponentModel;
using System.Drawing;

using RenriVel.Common.UI.Themes;

namespace RenriVel.Common.UI.Controls.ControlToolStrip.Colors
{
	public interface IButtonBaseColors
	{
		/// <summary>
		/// Back and text colours come in pairs per state, and the hover, checked, pressed and
		/// disabled pairs follow the pattern of this normal pair.
		/// </summary>
		[Description("Gets the background color of a button")]
		Color ButtonBackColor { get; }
		[Description("Gets the text color of a button")]
		Color ButtonTextColor { get; }
		[Description("Gets the background color of a button if the mouse cursor is over the button")]
		Color ButtonHoverBackColor { get; }
		[Description("Gets the text color of a button if the mouse cursor is over the button")]
		Color ButtonHoverTextColor { get; }
		[Description("Gets the border color of a button")]
		Color ButtonBorderColor { get; }
		[Description("Gets the border color of a button if the mouse cursor is over the button")]
		Color ButtonBorderHoverColor { get; }
		[Description("Gets the border color of a pressed button")]
		Color ButtonBorderPressedColor { get; }
		[Description("Gets the border color of a checked button")]
		Color ButtonBorderCheckedColor { get; }
		[Description("Gets the border color of a disabled button")]
		Color ButtonBorderDisabledColor { get; }
		[Description("Gets the background color of a checked button")]
		Color ButtonCheckedBackColor { get; }
		[Description("Gets the text color of a checked button")]
		Color ButtonCheckedTextColor { get; }
		[Description("Gets the background color of a pressed button")]
		Color ButtonPressedBackColor { get; }
		[Description("Gets the text color of a pressed button")]
		Color ButtonPressedTextColor { get; }
		[Description("Gets the background color of a disabled button")]
		Color ButtonDisabledBackColor { get; }
		[Description("Gets the text color of a disabled button")]
		Color ButtonDisabledTextColor { get; }
		/// <summary>
		/// Five invert flags, one per state, say whether the button image is drawn inverted in that
		/// state.
		/// </summary>
		[Description("Indicates if an image should have inverted colors if the button is in normal state")]
		bool ButtonInvertImage { get; }
		[Description("Indicates if an image should have inverted colors if the button is checked")]
		bool ButtonCheckedInvertImage { get; }
		[Description("Indicates if an image should have inverted colors if the button is pressed")]
		bool ButtonPressedInvertImage { get; }
		[Description("Indicates if an image should have inverted colors if the mouse cursor is over the button")]
		bool ButtonHoverInvertImage { get; }
		[Description("Indicates if an image should have inverted colors if the button is disabled")]
		bool ButtonDisabledInvertImage { get; }
		/// <summary>
		/// Five image tint colours, one per state, listed in the same state order as the invert
		/// flags above.
		/// </summary>
		[Description("Gets the tint color of an image on a button in its normal state")]
		Color ButtonImageTintColor { get; }
		[Description("Gets the tint color of an image on a checked button")]
		Color ButtonCheckedImageTintColor { get; }
		[Description("Gets the tint color of an image on a pressed button")]
		Color ButtonPressedImageTintColor { get; }
		[Description("Gets the tint color of an image on a button if the mouse cursor is over it")]
		Color ButtonHoverImageTintColor { get; }
		[Description("Gets the tint color of an image on a disabled button")]
		Color ButtonDisabledImageTintColor { get; }
	}
}
