using System.Drawing;

namespace RenriVel.Common.UI.Themes.ItemCardsColors;

/// <summary>
/// Defines system colors for a <see cref="RenriVel.Common.UI.Controls.ItemCards.ItemCardsView"/>.
/// </summary>
public class SystemItemCardsColors : CustomItemCardsColors
{
    /// <summary>
    /// Gets the text color of a card.
    /// </summary>
    public override Color CardsForeground => SystemColors.WindowText;

    /// <summary>
    /// Gets the border line color of a card.
    /// </summary>
    public override Color CardsBorder => Color.DarkGray;

    /// <summary>
    /// Gets the border line color of a selected card.
    /// </summary>
    public override Color CardsSelectedBorder => Color.FromArgb(120, 120, 120);

    /// <summary>
    /// Gets the background color of a selected card.
    /// </summary>
    public override Color CardsSelectedBackground => SystemColors.ControlDark;

    /// <summary>
    /// Gets the background color of the control.
    /// </summary>
    public override Color Background => SystemColors.ControlLightLight;

    /// <summary>
    /// Gets the background color of a card.
    /// </summary>
    public override Color CardsBackground => SystemColors.ControlLightLight;

    /// <summary>
    /// Gets the color of a horizontal line between cards.
    /// </summary>
    public override Color CardsHorizontalLine => Color.LightGray;
}
