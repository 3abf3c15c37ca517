namespace RenriVel.Storage.Query;

/// <summary>
/// Query for <see cref="Item.FolderId"/>, but must not be trash or spam.
/// </summary>
public class ExcludeTrashAndSpamQuery : NotQuery
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ExcludeTrashAndSpamQuery"/> class.
    /// </summary>
    /// <param name="trashFolderId">The trash folder identifier, or null if not available.</param>
    /// <param name="spamFolderId">The spam folder identifier, or null if not available.</param>
    public ExcludeTrashAndSpamQuery(ulong? trashFolderId, ulong? spamFolderId)
        : base(new FolderIdQuery(GetFolderIds(trashFolderId, spamFolderId)))
    {
    }

    /// <summary>
    /// Collects whichever of the two identifiers are set, trash first. Nothing is added for an
    /// identifier that is null.
    /// </summary>
    private static ulong[] GetFolderIds(ulong? trashFolderId, ulong? spamFolderId)
    {
        if (trashFolderId.HasValue && spamFolderId.HasValue)
        {
            return [trashFolderId.Value, spamFolderId.Value];
        }

        if (trashFolderId.HasValue)
        {
            return [trashFolderId.Value];
        }

        if (spamFolderId.HasValue)
        {
            return [spamFolderId.Value];
        }

        // With neither identifier known the list is empty, and the NotQuery then wraps a
        // FolderIdQuery over no identifiers.
        return [];
    }
}
