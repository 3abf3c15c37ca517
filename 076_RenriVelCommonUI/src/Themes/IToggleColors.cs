/*
 * Models toggle colors as eight states: checked and unchecked, each plain, pressed, hovered and
 * disabled. Each state is an IToggleStateColors whose track, border and thumb colors are settable,
 * while the state accessors themselves are get-only.
 */
using System.Drawing;
using System.ComponentModel;

namespace RenriVel.Common.UI.Themes
{
    public interface IToggleColors
    {
        [Description("Colors of a checked toggle")]
        IToggleStateColors CheckedColors { get; }

        [Description("Colors of a checked toggle when pressed")]
        IToggleStateColors CheckedPressedColors { get; }

        [Description("Colors of a hovered checked toggle")]
        IToggleStateColors CheckedHoverColors { get; }

        [Description("Colors of a disabled checked toggle")]
        IToggleStateColors CheckedDisabledColors { get; }

        [Description("Colors of an unchecked toggle")]
        IToggleStateColors UncheckedColors { get; }

        [Description("Colors of an unchecked toggle when pressed")]
        IToggleStateColors UncheckedPressedColors { get; }

        [Description("Colors of a hovered unchecked toggle")]
        IToggleStateColors UncheckedHoverColors { get; }

        [Description("Colors of a disabled unchecked toggle")]
        IToggleStateColors UncheckedDisabledColors { get; }
    }

    /// <summary>
    /// Unlike the radio button state, this shape has no background or shadow and holds only these
    /// three settable colors.
    /// </summary>
    public interface IToggleStateColors
	{
		[Description("Color of the toggle track")]
		Color Track { get; set; }

		[Description("Color of the toggle border")]
		Color Border { get; set; }

		[Description("Color of the toggle thumb")]
		Color Thumb { get; set; }
	}
}
