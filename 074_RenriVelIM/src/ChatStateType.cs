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
    None
}
