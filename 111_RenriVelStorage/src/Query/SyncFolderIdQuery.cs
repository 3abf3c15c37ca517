using System.Collections.Generic;

namespace RenriVel.Storage.Query;

/// <summary>
/// Query for <see cref="Item.FolderId"/>.
/// </summary>
public class SyncFolderIdQuery : ListQuery<ulong>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SyncFolderIdQuery"/> class.
    /// </summary>
    /// <param name="folderIds">The identifiers.</param>
    public SyncFolderIdQuery(IReadOnlyCollection<ulong> folderIds)
        : base("syncFolder", folderIds)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SyncFolderIdQuery"/> class.
    /// </summary>
    /// <param name="folderId">The identifier.</param>
    public SyncFolderIdQuery(ulong folderId)
        : base("syncFolder", folderId)
    {
    }
}
