namespace RenriVel.Storage.Query;

/// <summary>
/// Query for an item's flags.
/// </summary>
public class ItemFlagsQuery : FlagsQuery
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ItemFlagsQuery"/> class.
    /// </summary>
    /// <param name="itemFlags">The item flags.</param>
    public ItemFlagsQuery(ItemFlags itemFlags)
        : base((ulong)itemFlags)
    {
    }
}
