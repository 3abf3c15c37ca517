using System.Drawing;

namespace RenriVel.Common.UI.Themes.TabColors;

/// <summary>
/// Defines system colors for a TabStrip.
/// </summary>
public class SystemTabColors : CustomTabColors
{
    /// <summary>
    /// Gets the text color of active tab.
    /// </summary>
    public override Color TabForeColor => SystemColors.ControlText;

    /// <summary>
    /// Gets the background color of active tab.
    /// </summary>
    public override Color TabBackColor => Color.White;

    /// <summary>
    /// Gets the text color of inactive tab.
    /// </summary>
    public override Color TabInactiveForeColor => SystemColors.ControlText;

    /// <summary>
    /// Gets the background color of inactive tab.
    /// </summary>
    public override Color TabInactiveBackColor => Color.WhiteSmoke;

    /// <summary>
    /// Gets the text color of tab when the mouse is over.
    /// </summary>
    public override Color TabHoverForeColor => SystemColors.ControlText;

    /// <summary>
    /// Gets the background color of tab when the mouse is over.
    /// </summary>
    public override Color TabHoverBackColor => Color.WhiteSmoke;

    /// <summary>
    /// Gets the color of underline of the active tab.
    /// </summary>
    public override Color TabUnderlineColor => Color.Transparent;

    /// <summary>
    /// Gets the color of borders of tab.
    /// </summary>
    public override Color TabBorderColor => SystemColors.Control;

    /// <summary>
    /// Gets the inner space around text of a tab.
    /// </summary>
    public override int TabSpace => 8;
}
