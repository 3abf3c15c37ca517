using System;
using System.Text.Json.Serialization;

namespace RenriVel.Storage.Application;

/// <summary>
/// Bit flags; a folder can hold several types, for example Mail | Event = 10.
/// </summary>
[Flags]
public enum FolderType
{
    None = 0,
    Root = 1,
    Mail = 2,
    Contact = 4,
    Event = 8,
    Task = 16,
    Note = 32,
    IndexedAttachment = 64,
    Chat = 128,
    // A folder that only holds subfolders (archive and search folder holders).
    Holder = 256,
    SMS = 512,
    Drafts = 1024,
    // A folder that only links to another folder.
    Link = 2048,
    ContactPhoto = 4096,
    All = Mail | Contact | Event | Task | Note | Chat
}
