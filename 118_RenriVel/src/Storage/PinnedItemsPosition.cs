namespace RenriVel.Storage;

/// <summary>
/// Represents the position of pinned items in the <see cref="MailContextMenuPopup"/>.
/// </summary>
public enum PinnedItemsPosition
{
    /// <summary>
    /// No pinned items or shows at the end of the list.
    /// </summary>
    None,
    
    /// <summary>
    /// Displays pinned items at the top.
    /// </summary>
    Top,
    
    /// <summary>
    /// Displays pinned items at the end.
    /// </summary>
    End,

}
