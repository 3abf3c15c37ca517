namespace RenriVel.Common.UI;

/// <summary>
/// Specifies style information applied to text, extending the standard font styles with extra weights.
/// </summary>
[Flags]
public enum FontStyleEx
{
    /// <summary>
    /// Normal text.
    /// </summary>
    Regular = 0,

    /// <summary>
    /// Bold text.
    /// </summary>
    Bold = 1,

    /// <summary>
    /// Italic text.
    /// </summary>
    Italic = 2,

    /// <summary>
    /// Underlined text.
    /// </summary>
    Underline = 4,

    /// <summary>
    /// Text with a line through the middle.
    /// </summary>
    Strikeout = 8,

    /// <summary>
    /// Semibold text.
    /// </summary>
    Semibold = 16,

    /// <summary>
    /// Black (heaviest weight) text.
    /// </summary>
    Black = 32,
}
