/*
 * Special folders of a chat tree, one bit each from DirectMessages up to GroupBy, so any set of
 * them fits in one value.
 */
namespace RenriVel;

[Flags]
public enum ChatSpecialFolderType
{
    None = 0,
    DirectMessages = 1,
    Multichat = 1 << 1,
    Channels = 1 << 2,
    Threads = 1 << 3,
    MentionsReactions = 1 << 4,
    Drafts = 1 << 5,
    Stars = 1 << 6,
    External = 1 << 7,
    Team = 1 << 8,
    Groups = 1 << 9,
    TeamChannel = 1 << 10,
    StarredMessages = 1 << 11,
    Mentions = 1 << 12,
    Invited = 1 << 13,
    Inbox = 1 << 14,
    Favourites = 1 << 15,
    Archive = 1 << 16,
    RecentChats = 1 << 17,
    Directory = 1 << 18,
    // Special folders of the chat tree's invitation, question and grouping nodes.
    SpamInvitations = 1 << 19,
    WaitingInvitations = 1 << 20,
    Questions = 1 << 21,
    NonHuman = 1 << 22,
    Muted = 1 << 23,
    AllContacts = 1 << 24,
    Bots = 1 << 25,
    GroupBy = 1 << 26,
    /// <summary>
    /// Union of seven category folders. Test membership with a bitwise AND: Channels &amp;
    /// FolderCategories is nonzero, while Threads &amp; FolderCategories is zero.
    /// </summary>
    FolderCategories = DirectMessages | Multichat | Channels | Stars | External | Team | Groups,
    /// <summary>
    /// Union of Threads, MentionsReactions, Drafts and StarredMessages; Stars belongs to
    /// FolderCategories, not to this union.
    /// </summary>
    SpecialFolders = Threads | MentionsReactions | Drafts | StarredMessages,

}
