/*
 * Adds an underline colour for four states, normal, hover, checked and pressed, to the full
 * drop-down button colour set it inherits.
 */
using System.ComponentModel;
using System.Drawing;

using RenriVel.Common.UI.Themes;

namespace RenriVel.Common.UI.Controls.ControlToolStrip.Colors
{
	public interface IButtonUnderlinedColors : IButtonColors
	{
		[Description("Color of a button underline")]
		Color ButtonUnderline { get; }
		[Description("Color of a hovered button underline")]
		Color ButtonHoverUnderline { get; }
		[Description("Color of a checked button underline")]
		Color ButtonCheckedUnderline { get; }
		[Description("Color of a pressed button underline")]
		Color ButtonPressedUnderline { get; }
	}
}
