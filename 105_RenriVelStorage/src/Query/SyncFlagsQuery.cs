namespace RenriVel.Storage.Query;

/// <summary>
/// Selects rows by a sync flag field bitmask value.
/// </summary>
public class SyncFlagsQuery : FlagsQuery
{

    /// <summary>
    /// Initializes a new instance of the <see cref="SyncFlagsQuery"/> class.
    /// </summary>
    /// <param name="value">
    /// The sync flags bitmask to compare against.
    /// </param>
    public SyncFlagsQuery(ulong value)
        : base("syncFlags", value)
    {
    }
}
