namespace RenriVel.Storage.QuickAction.Data
{
    using RenriVel.Storage.Data;

    /// <summary>
    /// Each property matches a column of the QuickActions table with the same lowercase name.
    /// </summary>
    public interface IQuickActionRepositoryItem : IRepositoryItem
    {
        /// <summary>
        /// Gets or sets display name for this item.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the sort order of this item.
        /// </summary>
        int Order { get; set; }

        /// <summary>
        /// Gets or sets the shortcut key associated with this item.
        /// </summary>
        int Shortcut { get; set; }

        /// <summary>
        /// Gets or sets combined content of this item.
        /// </summary>
        string Content { get; set; }
    }
}
