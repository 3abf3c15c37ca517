/*
 * Extends the base button colours with the parts of a drop-down button: the line splitting the
 * text from the arrow, the arrow's invert flag and the arrow's tint. Each part has one member per
 * state, normal, hover, pressed, checked and disabled. That adds fifteen getters to the
 * twenty-five inherited ones, and an implementer must supply all forty.
 */
using System.ComponentModel;
using System.Drawing;

using RenriVel.Common.UI.Themes;

namespace RenriVel.Common.UI.Controls.ControlToolStrip.Colors
{
	public interface IButtonColors : IButtonBaseColors
	{
		/// <summary>
		/// Split-line colours, one per state, with the normal one carrying no state word in its
		/// name.
		/// </summary>
		[Description("Gets the color of line between text and a drop-down arrow on a button")]
		Color ButtonDropDownSplitLineColor { get; }
		[Description("Gets the color of line between text and a drop-down arrow on a button if the mouse cursor is over the button")]
		Color ButtonDropDownSplitLineHoverColor { get; }
		[Description("Gets the color of line between text and a drop-down arrow on a pressed button")]
		Color ButtonDropDownSplitLinePressedColor { get; }
		[Description("Gets the color of line between text and a drop-down arrow on a pressed button")]
		Color ButtonDropDownSplitLineCheckedColor { get; }
		[Description("Gets the color of line between text and a drop-down arrow on a disabled button")]
		Color ButtonDropDownSplitLineDisabledColor { get; }
		/// <summary>
		/// Arrow invert flags match the image invert flags of IButtonBaseColors state for state,
		/// but they apply to the drop-down arrow.
		/// </summary>
		[Description("Indicates if the drop-down arrow should have inverted colors if the button is in normal state")]
		bool ButtonInvertDropDownArrow { get; }
		[Description("Indicates if the drop-down arrow should have inverted colors if the button is checked")]
		bool ButtonCheckedInvertDropDownArrow { get; }
		[Description("Indicates if the drop-down arrow should have inverted colors if the button is pressed")]
		bool ButtonPressedInvertDropDownArrow { get; }
		[Description("Indicates if the drop-down arrow should have inverted colors if the mouse cursor is over the button")]
		bool ButtonHoverInvertDropDownArrow { get; }
		[Description("Indicates if the drop-down arrow should have inverted colors if the button is disabled")]
		bool ButtonDisabledInvertDropDownArrow { get; }
		/// <summary>
		/// Arrow tints, one per state, in the same order as the arrow invert flags above.
		/// </summary>
		[Description("Gets the tint color of a button's drop-down arrow in its normal state")]
		Color ButtonDropDownArrowTintColor { get; }
		[Description("Gets the tint color of a checked button's drop-down arrow")]
		Color ButtonCheckedDropDownArrowTintColor { get; }
		[Description("Gets the tint color of a pressed button's drop-down arrow")]
		Color ButtonPressedDropDownArrowTintColor { get; }
		[Description("Gets the tint color of a button's drop-down arrow if the mouse cursor is over it")]
		Color ButtonHoverDropDownArrowTintColor { get; }
		[Description("Gets the tint color of a disabled button's drop-down arrow")]
		Color ButtonDisabledDropDownArrowTintColor { get; }
	}
}
