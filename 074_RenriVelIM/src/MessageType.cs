using System;

namespace RenriVel.IM;

/// <summary>
/// These are flags, so one message can combine kinds, such as Archive with ThreadReply.
/// </summary>
[Flags]
public enum MessageType
{
    Standard = 1,
    Archive = 2,
    CarbonCopy = 4,
    Thread = 8,
    ThreadReply = 16,
    SearchResult = 32,
    ThreadBroadcast = 64
}
