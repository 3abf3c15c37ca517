using System.Drawing;

namespace RenriVel.UI.AI;

/// <summary>
/// Provides theme colors for contextual reply buttons.
/// </summary>
public interface IContextualRepliesColors
{
    /// <summary>
    /// Colors for the normal state; the hover set below replaces all three while the pointer is
    /// over a button.
    /// </summary>
    Color ButtonBackground { get; }
    Color ButtonForeground { get; }
    Color ButtonBorder { get; }
    Color ButtonHoverBackground { get; }
    Color ButtonHoverForeground { get; }
    Color ButtonHoverBorder { get; }
}
