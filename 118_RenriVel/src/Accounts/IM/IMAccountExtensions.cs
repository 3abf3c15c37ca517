namespace RenriVel.Accounts.IM;

/// <summary>
/// Questions about what an IM account offers, answered from its capabilities.
/// </summary>
public static class IMAccountExtensions
{
    /// <summary>
    /// Whether the account has channels (team and group conversations) besides its contacts.
    /// </summary>
    public static bool SupportsChannels(this IIMAccount account) => account.Capabilities.HasFlag(IMAccountCapabilities.SupportsChannels);
}
