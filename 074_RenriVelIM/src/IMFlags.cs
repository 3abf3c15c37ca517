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
    From = Incoming,
    To = Outgoing,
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
}
