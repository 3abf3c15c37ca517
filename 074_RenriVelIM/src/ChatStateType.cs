namespace RenriVel.IM;

public enum ChatStateType
{
    Active,
    Composing,
    Gone,
    Inactive,
    Paused,
    /// <summary>
    /// The default chat state before any state has been reported.
    /// </summary>
    None,

    /// <summary>
    /// The contact set a custom away state (away, do not disturb, in background).
    /// </summary>
    Away,

    /// <summary>
    /// The contact is offline.
    /// </summary>
    Offline,

    /// <summary>
    /// A state the server sent that is none of the above.
    /// </summary>
    Unknown
}
