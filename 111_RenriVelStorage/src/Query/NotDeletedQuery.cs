namespace RenriVel.Storage.Query;

/// <summary>
/// Query for <see cref="Item.IsDeleted"/>.
/// </summary>
public class NotDeletedQuery : NotQuery
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NotDeletedQuery"/> class.
    /// </summary>
    public NotDeletedQuery()
        : base(new DeletedQuery())
    {
    }
}
