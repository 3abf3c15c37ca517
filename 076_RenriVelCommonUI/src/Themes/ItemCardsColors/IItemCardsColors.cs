/*
 * Get-only colors for a card-based item view, separating the control's own Background from each
 * card's background, text, border and divider line, with selected and selected-inactive variants.
 */
using System.ComponentModel;
using System.Drawing;

namespace RenriVel.Common.UI.Themes.ItemCardsColors
{
    public interface IItemCardsColors
    {
        [Description("Text color of a card")]
        Color CardsForeground { get; }

        [Description("Border line color of a card")]
        Color CardsBorder { get; }

        /// <summary>
        /// Selection changes the border only for active cards, and the inactive selection has a
        /// background member but no border of its own.
        /// </summary>
        [Description("Border line color of a selected card")]
        Color CardsSelectedBorder { get; }

        [Description("Background color of a selected card")]
        Color CardsSelectedBackground { get; }

        [Description("Background color of a selected inactive card")]
        Color CardsSelectedInactiveBackground { get; }

        [Description("Background color of the control")]
        Color Background { get; }

        [Description("Background color of a card")]
        Color CardsBackground { get; }

        [Description("Color of a horizontal line between cards")]
        Color CardsHorizontalLine { get; }
    }
}
