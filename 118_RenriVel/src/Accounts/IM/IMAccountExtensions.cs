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

    /// <summary>
    /// The channel that a chat contact stands for (its IM id, name and kind), or ChannelInfo.Empty when there is
    /// no contact or it has no IM address.
    /// </summary>
    public static RenriVel.IM.ChannelInfo GetChannelInfoOrEmpty(this RenriVel.Storage.Application.Contact.ContactItem? contact) =>
        contact?.PrimaryIM is { } im
            ? new RenriVel.IM.ChannelInfo { Uid = im.Uin, Name = contact.FileAs, ContactType = im.ContactType, MembersCount = contact.URIs.Count }
            : RenriVel.IM.ChannelInfo.Empty;
}
