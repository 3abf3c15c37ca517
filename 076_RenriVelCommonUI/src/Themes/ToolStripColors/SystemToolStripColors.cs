using System.Drawing;
using RenriVel.Common.UI.Controls.ControlToolStrip.Colors;

namespace RenriVel.Common.UI.Themes.ToolStripColors;

/// <summary>
/// Toolbar colours of the system theme, taken from the system colours: the system button colours,
/// the highlighted tool strip buttons, the system underlined buttons and a separator in the
/// system's dark separator colour.
/// </summary>
public class SystemToolStripColors : IToolStripColors
{
    public IButtonColors ButtonColors { get; } = new SystemButtonColors();

    public IButtonColors HighlightedButtonColors { get; } = new SystemToolStripHighlightedButtonColors();

    public IButtonUnderlinedColors UnderlinedButtonColors { get; } = new SystemUnderlinedButtonColors();

    public Color SeparatorColor => System.Windows.Forms.ProfessionalColors.SeparatorDark;
}
