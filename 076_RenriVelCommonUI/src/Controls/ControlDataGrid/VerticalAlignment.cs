namespace RenriVel.Common.UI.Controls.ControlDataGrid;

/// <summary>
/// Describes a vertical alignment for a cell value.
/// </summary>
public enum VerticalAlignment
{
    /// <summary>
    /// The value will be aligned at the top of the cell.
    /// </summary>
    Top = 0,

    /// <summary>
    /// The value will be aligned at the bottom of the cell.
    /// </summary>
    Bottom = 1,

    /// <summary>
    /// The value will be aligned at the center of the cell.
    /// </summary>
    Center = 2,

    /// <summary>
    /// The value takes the whole height of the cell.
    /// </summary>
    Stretch = 3,

}
