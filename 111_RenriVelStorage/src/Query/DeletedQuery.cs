using System.Collections.Generic;

namespace RenriVel.Storage.Query;

/// <summary>
/// Query for <see cref="Item.IsDeleted"/>.
/// </summary>
public class DeletedQuery : ItemFlagsQuery
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DeletedQuery"/> class.
    /// </summary>
    public DeletedQuery()
        : base(ItemFlags.Deleted)
    {
    }

    /// <inheritdoc />
    protected override IEnumerable<string> GetUsedPropertyNames()
    {
        // Reports "isDeleted" as the property that the Deleted flag stands for.
        yield return "isDeleted";
    }
}
