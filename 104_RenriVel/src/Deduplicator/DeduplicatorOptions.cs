namespace RenriVel.Deduplicator
{
    /// <summary>
    /// Where duplicates are looked for: within each selected folder, or across all of them
    /// (the deduplicator names the latter SearchOverAll, the wizard AllFolders).
    /// </summary>
    public enum FolderSearchMode
    {
        IndividualFolders,
        AllFolders,
    }

    /// <summary>
    /// What the run does with the duplicates it found.
    /// </summary>
    public enum DuplicatedItemOptions
    {
        MoveToTrash,
        DeletePermanently,
        MoveToCustomFolder,
        Merge,
    }

    /// <summary>
    /// What happens to one found item: it is kept, deleted (or moved, as the options say) or merged
    /// into the kept one.
    /// </summary>
    public enum DuplicatedItemAction
    {
        Keep,
        Delete,
        Merge,
    }
}
