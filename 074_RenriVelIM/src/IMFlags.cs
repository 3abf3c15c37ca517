using System;

namespace RenriVel.IM;

[Flags]
public enum IMFlags
{
    None = 0,

    /// <summary>
    /// Message received
    /// </summary>
    Incoming = 1,

    /// <summary>
    /// Message sent
    /// </summary>
    Outgoing = 2,
    HasAttachment = 4,
    IsStarred = 8,
    IsLocked = 16,
    IsFile = 32,
    Draft = 64,

    /// <summary>
    /// Message Has already been processed and should not be wrapped anymore.
    /// </summary>
    NoWrap = 128,

    /// <summary>
    /// This is a system message, for example that indicates that the last message was not received.
    /// </summary>
    System = 256,
    Edited = 512,

    /// <summary>
    /// Incomming messages that contain your nickname in the text part of the message.
    /// </summary>
    HasMentionMe = 1024,

    /// <summary>
    /// The values jump past 1024 here. New flags must still be distinct powers of two so that
    /// combined values stay unambiguous.
    /// </summary>
    Deleted = 65536,

    /// <summary>
    /// This bit is separate from HasAttachment (4).
    /// </summary>
    HasAttachments = 131072,

    IsEncrypted = 67108864,

    /// <summary>
    /// The message text is HTML, not plain text.
    /// </summary>
    HtmlText = 2048,

    /// <summary>
    /// A reply inside a thread; such messages are left out of the main conversation list.
    /// </summary>
    ThreadReply = 4096,

    /// <summary>
    /// The user has read the message.
    /// </summary>
    Read = 8192,

    /// <summary>
    /// A system message telling that a user changed their name or picture.
    /// </summary>
    ChangedUserInfo = 16384,

    /// <summary>
    /// An encrypted message whose text could not be decrypted.
    /// </summary>
    DecryptionFailed = 32768,

    /// <summary>
    /// The message is marked read as soon as the conversation shows it.
    /// </summary>
    MarkMessageAsReadOnLoad = 262144,

    /// <summary>
    /// A message the account keeps when the chat history is wiped.
    /// </summary>
    AppKit = 524288,

    /// <summary>
    /// The user saved the message for later.
    /// </summary>
    Saved = 1048576,

    /// <summary>
    /// An outgoing message the server has not confirmed yet.
    /// </summary>
    NotYetSent = 2097152,

}
