namespace RenriVel.Storage.Application;

/// <summary>
/// Values match FolderType bits; 0x80 in All is the Chat bit of FolderType, while ChatSlack and
/// ChatTeams use 256 and 512.
/// </summary>
[System.Flags]
public enum ItemType
{
    Mail = 2,
    Contact = 4,
    Event = 8,
    Task = 16,
    Note = 32,
    IndexedAttachment = 64,
    ChatSlack = 256,
    ChatTeams = 512,
    AllWithoutIndexedAttachments = Mail | Contact | Event | Task | Note,
    /// <summary>
    /// All = 0x3E | 0x40 | 0x80 = 0xFE.
    /// </summary>
    All = AllWithoutIndexedAttachments | IndexedAttachment | 0x80,
    Chat = ChatSlack|ChatTeams,
    // The names other generations of the search and import code use for the same flags.
    Schedule = Event | Task,

    /// <summary>
    /// None = 0, so it cannot be tested with HasFlag.
    /// </summary>
    None = 0,
}
