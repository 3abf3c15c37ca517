namespace RenriVel.Common.UI.Controls.ControlDataGrid;

/// <summary>
/// Describes a source of the <see cref="ControlDataGrid.FocusedIndexChangedOrigin"/> event.
/// </summary>
public enum FocusedIndexChangedOrigin
{
    /// <summary>
    /// The focus has been changed by the mouse.
    /// </summary>
    Mouse,

    /// <summary>
    /// The focus has been changed by the keyboard.
    /// </summary>
    Key,

    /// <summary>
    /// The focus has been changed from an external code.
    /// </summary>
    Explicit,

    /// <summary>
    /// The focus has been changed by an internal code, because of another index
    /// change. For example, removal of an item with the focused index pointing
    /// to it, can result in such value.
    /// </summary>
    Internal,
}
