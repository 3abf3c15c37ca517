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

    History = Archive,
    Search = SearchResult,
    Ordinary = Standard,
    Text = Standard,
    Reply = ThreadReply
}
