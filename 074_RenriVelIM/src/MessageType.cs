using System;

namespace RenriVel.IM;

/// <summary>
/// These are flags, so one message can combine kinds, such as Archive with ThreadReply.
/// </summary>
[Flags]
public enum MessageType
{
    None = 0,
    Standard = 1,
    Archive = 2,
    CarbonCopy = 4,
    Thread = 8,
    ThreadReply = 16,
    SearchResult = 32,
    ThreadBroadcast = 64,
    FileTransfer = 128,

    /// <summary>
    /// The text is plain text, shown without formatting.
    /// </summary>
    PlainText = 256,

    /// <summary>
    /// A notice of the service (member joined, topic changed...), not a user's message.
    /// </summary>
    SystemMessage = 512,

    /// <summary>
    /// A reply shown inside the thread view of its root.
    /// </summary>
    SubThread = 1024,

    /// <summary>
    /// Carries the reply count and readers of a thread rather than text.
    /// </summary>
    ThreadInfo = 2048,

    /// <summary>
    /// An action of a user (/me ...), shown as such.
    /// </summary>
    IMAction = 4096,

    /// <summary>
    /// Tells that a message was deleted.
    /// </summary>
    Delete = 8192,

    /// <summary>
    /// A change of the channel (name, topic, members), shown in the main channel view only.
    /// </summary>
    ChannelUpdate = 16384,

    /// <summary>
    /// Fetched as part of a history page rather than received live.
    /// </summary>
    HistoryRetrieve = 32768,

    /// <summary>
    /// A proposed edit of another message.
    /// </summary>
    ProposedChange = 65536,

    /// <summary>
    /// A reaction to another message.
    /// </summary>
    Reaction = 131072,

}
