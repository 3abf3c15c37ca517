/*
 * Models radio button colors as six states, each returned as an IRadioButtonStateColors holding
 * background, outer border, border shadow and inner ring colors. The outer interface is get-only,
 * but each state object has settable colors, so code that holds a state instance can change its
 * colors in place.
 */
using System.Drawing;
using System.ComponentModel;

namespace RenriVel.Common.UI.Themes
{
    public interface IRadioButtonColors
    {
        [Description("Colors of a checked radio button")]
        IRadioButtonStateColors CheckedColors { get; }

        [Description("Colors of a hovered checked radio button")]
        IRadioButtonStateColors CheckedHoverColors { get; }

        [Description("Colors of an unchecked radio button")]
        IRadioButtonStateColors UncheckedColors { get; }

        [Description("Colors of a hovered unchecked radio button")]
        IRadioButtonStateColors UncheckedHoverColors { get; }

        [Description("Colors of a disabled checked radio button")]
        IRadioButtonStateColors DisabledCheckedColors { get; }

        [Description("Colors of a disabled unchecked radio button")]
        IRadioButtonStateColors DisabledUncheckedColors { get; }
    }

    /// <summary>
    /// All six states use this same four-color shape, and a state has no hover or disabled member
    /// inside it.
    /// </summary>
    public interface IRadioButtonStateColors
	{
        [Description("Base background color of the radio button")]
        Color Background { get; set; }

        [Description("Outer thin ring color of the radio button")]
        Color Border { get; set; }

        [Description("Base color of border's top shadow of the radio button")]
        Color BorderShadow { get; set; }

        [Description("Inner thick ring color of the radio button")]
        Color InnerBorder { get; set; }
	}
}
