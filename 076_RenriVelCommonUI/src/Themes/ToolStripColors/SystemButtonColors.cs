/*
 * Supplies the tool strip button colours for the system theme as values read from SystemColors.
 * The base class keeps four back colours as settable auto-properties (normal, hover, checked,
 * pressed) and exposes everything else as get-only values. SystemToolStripHighlightedButtonColors
 * overrides the normal, hover, pressed and checked text and back colours with shades of
 * SystemColors.Highlight. It also switches on image and arrow inversion for those states, while
 * inheriting the disabled-state and border colours unchanged.
 */
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlToolStrip.Colors;

namespace RenriVel.Common.UI.Themes.ToolStripColors;

/// <summary>
/// Button colours of the system theme, taken from the system colours: a flat button with no
/// background or border until it is hovered, pressed or checked; images are neither inverted nor
/// tinted (an empty tint colour). The back colours can be set, as the system theme does for the
/// sidebar buttons.
/// </summary>
public class SystemButtonColors : IButtonColors
{
    /// <summary>
    /// Transparent by default, so a button draws no fill in its normal state; callers may set a
    /// different colour.
    /// </summary>
    public virtual Color ButtonBackColor { get; set; } = Color.Transparent;

    public virtual Color ButtonTextColor => SystemColors.ControlText;

    public virtual Color ButtonHoverBackColor { get; set; } = SystemColors.ControlLight;

    public virtual Color ButtonHoverTextColor => SystemColors.ControlText;

    public virtual Color ButtonBorderColor => Color.Transparent;

    /// <summary>
    /// Borders show only while a button is hovered, pressed or checked, all in ControlDark; the
    /// normal and disabled borders are transparent.
    /// </summary>
    public virtual Color ButtonBorderHoverColor => SystemColors.ControlDark;

    public virtual Color ButtonBorderPressedColor => SystemColors.ControlDark;

    public virtual Color ButtonBorderCheckedColor => SystemColors.ControlDark;

    public virtual Color ButtonBorderDisabledColor => Color.Transparent;

    public virtual Color ButtonCheckedBackColor { get; set; } = SystemColors.ControlLight;

    public virtual Color ButtonCheckedTextColor => SystemColors.ControlText;

    public virtual Color ButtonPressedBackColor { get; set; } = SystemColors.ControlDark;

    public virtual Color ButtonPressedTextColor => SystemColors.ControlText;

    public virtual Color ButtonDisabledBackColor => Color.Transparent;

    public virtual Color ButtonDisabledTextColor => SystemColors.GrayText;

    public virtual bool ButtonInvertImage => false;

    public virtual bool ButtonCheckedInvertImage => false;

    public virtual bool ButtonPressedInvertImage => false;

    public virtual bool ButtonHoverInvertImage => false;

    public virtual bool ButtonDisabledInvertImage => false;

    /// <summary>
    /// Color.Empty is the value for no tint, so every state draws the image and the drop-down arrow
    /// in their own colours.
    /// </summary>
    public virtual Color ButtonImageTintColor => Color.Empty;

    public virtual Color ButtonCheckedImageTintColor => Color.Empty;

    public virtual Color ButtonPressedImageTintColor => Color.Empty;

    public virtual Color ButtonHoverImageTintColor => Color.Empty;

    public virtual Color ButtonDisabledImageTintColor => Color.Empty;

    public virtual Color ButtonDropDownSplitLineColor => SystemColors.ControlDark;

    public virtual Color ButtonDropDownSplitLineHoverColor => SystemColors.ControlDark;

    /// <summary>
    /// The pressed back colour is ControlDark, so the split line in the pressed state uses the
    /// darker ControlDarkDark to stay visible against it.
    /// </summary>
    public virtual Color ButtonDropDownSplitLinePressedColor => SystemColors.ControlDarkDark;

    public virtual Color ButtonDropDownSplitLineCheckedColor => SystemColors.ControlDark;

    public virtual Color ButtonDropDownSplitLineDisabledColor => SystemColors.GrayText;

    public virtual bool ButtonInvertDropDownArrow => false;

    public virtual bool ButtonCheckedInvertDropDownArrow => false;

    public virtual bool ButtonPressedInvertDropDownArrow => false;

    public virtual bool ButtonHoverInvertDropDownArrow => false;

    public virtual bool ButtonDisabledInvertDropDownArrow => false;

    public virtual Color ButtonDropDownArrowTintColor => Color.Empty;

    public virtual Color ButtonCheckedDropDownArrowTintColor => Color.Empty;

    public virtual Color ButtonPressedDropDownArrowTintColor => Color.Empty;

    public virtual Color ButtonHoverDropDownArrowTintColor => Color.Empty;

    public virtual Color ButtonDisabledDropDownArrowTintColor => Color.Empty;

    /// <summary>
    /// Every underline state is transparent, so this class never draws an underline.
    /// </summary>
    public virtual Color ButtonUnderline => Color.Transparent;

    public virtual Color ButtonHoverUnderline => Color.Transparent;

    public virtual Color ButtonCheckedUnderline => Color.Transparent;

    public virtual Color ButtonPressedUnderline => Color.Transparent;
}

/// <summary>
/// The highlighted (accent) tool strip button of the system theme: drawn in the selection colours,
/// with its image inverted to stay readable on them.
/// </summary>
public class SystemToolStripHighlightedButtonColors : SystemButtonColors
{
    /// <summary>
    /// These overrides replace only the getters; a value set through the inherited setter goes to
    /// the base backing field, which these getters never read.
    /// </summary>
    public override Color ButtonBackColor => SystemColors.Highlight;

    public override Color ButtonTextColor => SystemColors.HighlightText;

    /// <summary>
    /// ControlPaint.Light gives a lighter hover shade, and ControlPaint.Dark gives a darker shade
    /// for pressed and checked; each is computed from Highlight on every read.
    /// </summary>
    public override Color ButtonHoverBackColor => ControlPaint.Light(SystemColors.Highlight);

    public override Color ButtonHoverTextColor => SystemColors.HighlightText;

    public override Color ButtonPressedBackColor => ControlPaint.Dark(SystemColors.Highlight);

    public override Color ButtonPressedTextColor => SystemColors.HighlightText;

    public override Color ButtonCheckedBackColor => ControlPaint.Dark(SystemColors.Highlight);

    public override Color ButtonCheckedTextColor => SystemColors.HighlightText;

    /// <summary>
    /// Inversion is turned on for the normal, checked, pressed and hover states only; the disabled
    /// state keeps the base value of false and its transparent back colour.
    /// </summary>
    public override bool ButtonInvertImage => true;

    public override bool ButtonCheckedInvertImage => true;

    public override bool ButtonPressedInvertImage => true;

    public override bool ButtonHoverInvertImage => true;

    /// <summary>
    /// The drop-down arrow is inverted in the same four states as the image, so it matches the
    /// image on the highlight colours.
    /// </summary>
    public override bool ButtonInvertDropDownArrow => true;

    public override bool ButtonCheckedInvertDropDownArrow => true;

    public override bool ButtonPressedInvertDropDownArrow => true;

    public override bool ButtonHoverInvertDropDownArrow => true;
}
