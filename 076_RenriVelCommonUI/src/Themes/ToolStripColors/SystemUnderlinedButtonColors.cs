using System.Drawing;
using RenriVel.Common.UI.Controls.ControlToolStrip.Colors;

namespace RenriVel.Common.UI.Themes.ToolStripColors;

/// <summary>
/// Defines system colors for button in a ToolStrip.
/// </summary>
public class SystemUnderlinedButtonColors : SystemButtonColors, IButtonUnderlinedColors
{
    /// <inheritdoc/>
    public override Color ButtonUnderline => Color.Transparent;

    /// <inheritdoc/>
    public override Color ButtonHoverUnderline => SystemColors.ControlDark;

    /// <inheritdoc/>
    public override Color ButtonCheckedUnderline => SystemColors.ControlDark;

    /// <inheritdoc/>
    public override Color ButtonPressedUnderline => SystemColors.ControlDark;
}
