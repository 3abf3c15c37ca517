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

    /// <summary>
    /// Editing starts in a text box with the cursor after the text instead of the text selected.
    /// </summary>
    TextBoxWithCursorAtEnd = 2,

    /// <summary>
    /// The value is picked from a drop-down list (master/detail columns).
    /// </summary>
    ComboBox = 3,
}
