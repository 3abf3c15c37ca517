namespace RenriVel.IM;

/// <summary>
/// Tells a history load whether it is the first page, or pages older or newer.
/// </summary>
public enum MessagesDirection
{
    /// <summary>
    /// Initial messages load, no further message.
    /// </summary>
    Initial,

    /// <summary>
    /// Pagination, to an older messages.
    /// </summary>
    Older,

    /// <summary>
    /// Load newer messages pagination
    /// </summary>
    Latter,

}
