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
    // The names the account and synchronizer code uses for the same flags.
    Contacts = Contact,
    Calendar = Event,
    Tasks = Task,
    Notes = Note,
    // The names the folder views use.
    Account = Root,
    AccountRoot = Root,
    Mails = Mail,
    MailItems = Mail,
    ContactFolder = Contact,
    Appointment = Event,
    EventFolder = Event,
    Im = Chat,
    IM = Chat,
    // The names the folder forms and the chat protocols use.
    RootFolder = Root,
    MailFolder = Mail,
    Inbox = Mail,
    MessageCapable = Mail,
    TaskFolder = Task,
    ContactsFolder = Contact,
    InstantMessenger = Chat,
    // The names the forms use (older generation of the flags); no particular type: any folder.
    Normal = Mail,
    NoteFolder = Note,
    Notebook = Note,
    Journal = Note,
    Schedule = Event,
    Attachment = IndexedAttachment,
    Default = None,
    Null = None,
    All = Mail | Contact | Event | Task | Note | Chat
}
