namespace RenriVel.Common.UI.Controls.ControlDataGrid;

/// <summary>
/// Describes when an editable item starts editing.
/// </summary>
public enum EditStyleType
{
    /// <summary>
    /// Editing starts immediately.
    /// </summary>
    Immediately = 0,

    /// <summary>
    /// Editing starts on a click.
    /// </summary>
    OnClick = 1,
}
