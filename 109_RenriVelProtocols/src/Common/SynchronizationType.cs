namespace RenriVel.Protocols.Common;

/// <summary>
/// Slow is declared first, so it is the default value of this enum.
/// </summary>
public enum SynchronizationType
{
    Slow,
    Incremental,
    Full,
    Normal,
    Delta,
    Partial,
    New,
    Remote,
    Outgoing,
    /// <summary>The changes since a stored continuation (sync) token.</summary>
    Continuation
}
