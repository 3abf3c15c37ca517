using System.Collections.Generic;

namespace RenriVel.Storage.Query;

/// <summary>
/// Query for <see cref="Item.FolderId"/>.
/// </summary>
public class FolderIdQuery : ListQuery<ulong>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FolderIdQuery"/> class.
    /// </summary>
    /// <param name="folderIds">The identifiers.</param>
    public FolderIdQuery(IReadOnlyCollection<ulong> folderIds)
        : base("folder", folderIds)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FolderIdQuery"/> class.
    /// </summary>
    /// <param name="folderId">The identifier.</param>
    public FolderIdQuery(ulong folderId)
        : base("folder", folderId)
    {
    }
}
