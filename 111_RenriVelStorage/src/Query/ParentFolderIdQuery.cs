using System.Collections.Generic;

namespace RenriVel.Storage.Query;

/// <summary>
/// Query for <see cref="Item.ParentFolderId"/>.
/// </summary>
public class ParentFolderIdQuery : ListQuery<ulong>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ParentFolderIdQuery"/> class.
    /// </summary>
    /// <param name="folderIds">The identifiers.</param>
    public ParentFolderIdQuery(IReadOnlyCollection<ulong> folderIds)
        : base("parentFolderId", folderIds)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ParentFolderIdQuery"/> class.
    /// </summary>
    /// <param name="folderId">The identifier.</param>
    public ParentFolderIdQuery(ulong folderId)
        : base("parentFolderId", folderId)
    {
    }
}
