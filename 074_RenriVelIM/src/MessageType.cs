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
    History = Archive,
    Search = SearchResult,
    Ordinary = Standard
}
