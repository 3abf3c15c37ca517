using System.Collections.Generic;

namespace RenriVel.Storage.Query;

/// <summary>
/// Query for <see cref="Item.IsDeleted"/>.
/// </summary>
public class FolderDeletedQuery : FolderFlagsQuery
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FolderDeletedQuery"/> class.
    /// </summary>
    public FolderDeletedQuery()
        : base(FolderFlags.Deleted)
    {
    }

    /// <inheritdoc />
    protected override IEnumerable<string> GetUsedPropertyNames()
    {
        // Uses the same property name as DeletedQuery, but this class tests FolderFlags.Deleted.
        yield return "isDeleted";
    }
}
