namespace RenriVel.UI.Controls.Emoticons;

/// <summary>
/// Used as argument in event <see cref="ControlEmoticonTabs.ItemSelected"/>.
/// </summary>
public class ItemSelectedEventArgs : EventArgs
{
    /// <summary>
    /// Emoticon unicode char or image url.
    /// </summary>
    public readonly string ItemHtml;

    /// <summary>
    /// Emoticon name.
    /// </summary>
    public readonly string ItemText;

    /// <summary>
    /// Item kind.
    /// </summary>
    public readonly ItemKind Kind;

    /// <summary>
    /// New instance of <see cref="ItemSelectedEventArgs"/> for specified emoticon.
    /// </summary>
    /// <param name="itemHtml">Emoticon HTML, e.g. unicode char or image html.</param>
    public ItemSelectedEventArgs(ItemKind kind, string itemText, string itemHtml)
    {
        // All three values are stored as given with no check, so listeners must handle null text
        // or HTML.
        Kind = kind;
        ItemText = itemText;
        ItemHtml = itemHtml;
    }
}
