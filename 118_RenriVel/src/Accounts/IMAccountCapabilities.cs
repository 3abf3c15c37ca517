namespace RenriVel.Accounts;

/// <summary>
/// Represents IM account capabilities.
/// </summary>
[Flags]
public enum IMAccountCapabilities : long
{
    /// <summary>
    /// Bits 0 to 17 are used in order. None is 0, so no capability is set.
    /// </summary>
    None = 0,
    ServiceDiscovery = 1 << 0,
    FileTransfer = 1 << 1,
    ProfileInfo = 1 << 2,
    MessageArchive = 1 << 3,
    ContactListUpdate = 1 << 4,
    UserMentions = 1 << 5,
    ChannelMentions = 1 << 6,
    FormatedMessageText = 1 << 7,
    SupportsChannels = 1 << 8,
    StatusChange = 1 << 9,
    StatusEmoji = 1 << 10,
    SingleFileTransfer = 1 << 11,
    SupportsPrivateChannels = 1 << 12,
    SupportsPublicChannels = 1 << 13,
    OpenChat = 1 << 14,
    /// <summary>
    /// This is a bit of its own, separate from UserMentions and ChannelMentions, so each must be
    /// tested on its own.
    /// </summary>
    UserChannelMentions = 1 << 15,  // '@' mentions valid users OR channels ( and shows clickable 'chips' )
    ShowUserIds = 1 << 16,          // shows account ID instead of nickname
    HideUserStatus = 1 << 17,       // for example does not report host status
    ReadOnlyProfile = 1 << 18,      // the own profile cannot be edited from the client
    Reactions = 1 << 19,
    EditMessages = 1 << 20,
    DeleteMessages = 1 << 21,
    Threads = 1 << 22,
    ChannelMembers = 1 << 23,
    CreateChannels = 1 << 24,
    JoinChannels = 1 << 25,
    InviteMembers = 1 << 26,
    SearchUsers = 1 << 27,
    RosterExport = 1 << 28,
    // Roster management of XMPP accounts.
    UserGroups = 1L << 29,
    Authorization = 1L << 30,
    PrivacyLists = 1L << 31,
    ContactRenaming = 1L << 32,
    OwnVCardModification = 1L << 33,
    // Presence can be snoozed for four hours (shown as the snooze status).
    Snooze4Hours = 1L << 34,
    // A received file can be played or shown while it still downloads.
    FileStreaming = 1L << 35,
    // Chat tree menus: teams, contact management, profile changes, AI chats, presence, renaming seen by the other side.
    NoTeams = 1L << 36,
    ManageChatContacts = 1L << 37,
    ChangeUserInformations = 1L << 38,
    ConnectWithChatGPT = 1L << 39,
    DisableChatOnlinePresence = 1L << 40,
    AllowRenameContactOnInterlocutorSide = 1L << 41,
}
