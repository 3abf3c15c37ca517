using System.Drawing;

namespace RenriVel.Common.UI.Themes;

/// <summary>
/// The colours of one radio button state, settable so that a theme can fill them in.
/// </summary>
public class CustomRadioButtonStateColors : IRadioButtonStateColors
{
    public virtual Color Background { get; set; }

    public virtual Color Border { get; set; }

    public virtual Color BorderShadow { get; set; }

    public virtual Color InnerBorder { get; set; }

    public void ReadFrom(IRadioButtonStateColors other)
    {
        Background = other.Background;
        Border = other.Border;
        BorderShadow = other.BorderShadow;
        InnerBorder = other.InnerBorder;
    }
}

/// <summary>
/// Radio button colours of a theme. Every state object exists from construction, so a theme can
/// fill the states in with nested object initializers.
/// </summary>
public class CustomRadioButtonColors : IRadioButtonColors
{
    public IRadioButtonStateColors CheckedColors { get; set; } = new CustomRadioButtonStateColors();

    public IRadioButtonStateColors CheckedHoverColors { get; set; } = new CustomRadioButtonStateColors();

    public IRadioButtonStateColors UncheckedColors { get; set; } = new CustomRadioButtonStateColors();

    public IRadioButtonStateColors UncheckedHoverColors { get; set; } = new CustomRadioButtonStateColors();

    public IRadioButtonStateColors DisabledCheckedColors { get; set; } = new CustomRadioButtonStateColors();

    public IRadioButtonStateColors DisabledUncheckedColors { get; set; } = new CustomRadioButtonStateColors();

    /// <summary>
    /// Copies every state of <paramref name="other"/> into new state objects of this one.
    /// </summary>
    public void ReadFrom(IRadioButtonColors other)
    {
        CheckedColors = Copy(other.CheckedColors);
        CheckedHoverColors = Copy(other.CheckedHoverColors);
        UncheckedColors = Copy(other.UncheckedColors);
        UncheckedHoverColors = Copy(other.UncheckedHoverColors);
        DisabledCheckedColors = Copy(other.DisabledCheckedColors);
        DisabledUncheckedColors = Copy(other.DisabledUncheckedColors);
    }

    private static IRadioButtonStateColors Copy(IRadioButtonStateColors source)
    {
        CustomRadioButtonStateColors copy = new();

        if (source != null)
        {
            copy.ReadFrom(source);
        }

        return copy;
    }
}
