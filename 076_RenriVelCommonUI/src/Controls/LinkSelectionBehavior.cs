namespace RenriVel.Common.UI.Controls;

/// <summary>
/// Specifies how a hyperlink is selected or clicked.
/// </summary>
public enum LinkSelectionBehavior
{
    /// <summary>
    /// A hyperlink can be selected with a single left button click and clicked
    /// with a subsequent left button click.
    /// </summary>
    SelectLinkWithLeftLink = 0,

    /// <summary>
    /// Use a single left button click to click a hyperlink.
    /// </summary>
    ClickWithLeftLink = 1
}
