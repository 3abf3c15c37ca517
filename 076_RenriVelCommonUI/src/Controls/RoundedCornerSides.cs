namespace RenriVel.Common.UI.Controls;

/// <summary>
/// Specifies the rounded corners of a control.
/// </summary>
[Flags]
public enum RoundedCornerSides
{
    /// <summary>
    /// None of the corners should be rounded.
    /// </summary>
    None = 0,

    /// <summary>
    /// The top left corner should be rounded.
    /// </summary>
    TopLeft = 1,

    /// <summary>
    /// The top right corner should be rounded.
    /// </summary>
    TopRight = 2,

    /// <summary>
    /// The bottom right corner should be rounded.
    /// </summary>
    BottomRight = 4,

    /// <summary>
    /// The bottom left corner should be rounded.
    /// </summary>
    BottomLeft = 8,

    /// <summary>
    /// The top corners should be rounded.
    /// </summary>
    Top = TopLeft | TopRight,

    /// <summary>
    /// The bottom corners should be rounded.
    /// </summary>
    Bottom = BottomRight | BottomLeft,

    /// <summary>
    /// The left corners should be rounded.
    /// </summary>
    Left = TopLeft | BottomLeft,

    /// <summary>
    /// The right corners should be rounded.
    /// </summary>
    Right = TopRight | BottomRight,

    /// <summary>
    /// All the corners should be rounded.
    /// </summary>
    All = Top | Bottom
}
