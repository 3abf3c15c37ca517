namespace RenriVel.Common.UI.Controls;

/// <summary>
/// Defines a control that handles its own horizontal and vertical scrolling.
/// </summary>
interface IScrollableControl
{
    /// <summary>
    /// Gets or sets a value representing information in the horizontal scrollbar.
    /// </summary>
    ScrollInfo HScrollInfo { get; set; }

    /// <summary>
    /// Gets or sets a value representing information in the vertical scrollbar.
    /// </summary>
    ScrollInfo VScrollInfo { get; set; }

}
