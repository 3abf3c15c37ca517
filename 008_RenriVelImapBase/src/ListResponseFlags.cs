namespace RenriVel.Imap.Base;

/// <summary>
/// Attributes of a folder in a LIST/LSUB/XLIST reply (RFC 3501, RFC 3348, RFC 6154 special use,
/// Gmail XLIST, IceWarp folder extensions), as ListNotification parses them.
/// </summary>
[Flags]
public enum ListResponseFlags : long
{
    None = 0,
    NoInferiors = 1L << 0,
    NoSelect = 1L << 1,
    Marked = 1L << 2,
    Unmarked = 1L << 3,
    HasChildren = 1L << 4,
    HasNoChildren = 1L << 5,
    NonExistent = 1L << 6,
    Inbox = 1L << 7,
    Drafts = 1L << 8,
    Trash = 1L << 9,
    Sent = 1L << 10,
    Spam = 1L << 11,
    Starred = 1L << 12,
    AllMail = 1L << 13,
    Archive = 1L << 14,
    Important = 1L << 15,
    Public = 1L << 16,
    Shared = 1L << 17,
    IwArchiveInbox = 1L << 18,
    IwArchiveSent = 1L << 19,
    XCalendar = 1L << 20,
    XContacts = 1L << 21,
    XCollected = 1L << 22,
    XTasks = 1L << 23,
    XJournal = 1L << 24,
    XNotes = 1L << 25,

    // Used by the IMAP account (068); the LIST parser here does not set them (yet).
    Subscribed = 1L << 26,
    SubscribedListed = 1L << 27,
    Sharable = 1L << 28,
    SharedHasFlags = 1L << 29,
    SharedIgnoreReferences = 1L << 30,
    SharedIsDefaultView = 1L << 31,
    SharedChildren = 1L << 32,
    Store = 1L << 33,

    /// <summary>
    /// Not from the server: marks the folder the user chose as archive.
    /// </summary>
    CustomArchive = 1L << 34,

    /// <summary>
    /// The special-use attributes (RFC 6154, RFC 8457 \Important) and their XLIST forms.
    /// </summary>
    AllSpecialUse = Drafts | Trash | Sent | Spam | Starred | AllMail | Archive | Important,

    /// <summary>
    /// Attributes of a name that is no folder to synchronize.
    /// </summary>
}
