namespace RenriVel.Common.UI.Controls.ControlDataGrid;

/// <summary>
/// Specifies when the item image should be inverted.
/// </summary>
public enum ImageInvertMode
{
    /// <summary>
    /// No inversion at all.
    /// </summary>
    None,

    /// <summary>
    /// The image will be inverted when the item is normal and mouse isn't above the control.
    /// </summary>
    NormalOnly,

    /// <summary>
    /// The image will be inverted when mouse is above the item and the item is not selected.
    /// </summary>
    HoveredOnly,

    /// <summary>
    /// The image will be both inverted for normal and hovered state.
    /// </summary>
    Both
}
