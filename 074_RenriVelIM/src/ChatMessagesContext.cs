/*
 * Holds the paging state of a loaded conversation: cursors, boundary messages and flags for
 * whether older or newer messages remain.
 */
using System;

namespace RenriVel.IM;

public class ChatMessagesContext
{
    public bool IsInitial { get; set; } = true;
    public string? MessageId { get; set; }

    public string? PrevCursor { get; set; }

    public string? NextCursor { get; set; }

    public IIMMessage? OldestMessage { get; set; }
    public IIMMessage? LatestMessage { get; set; }

    /// <summary>
    /// Falls back to DateTime.MinValue when no boundary message is set.
    /// </summary>
    public DateTime OldestMessageDate => OldestMessage?.Time ?? default;
    public DateTime LatestMessageDate => LatestMessage?.Time ?? default;

    public bool HasOlderMessages { get; set; }
    public bool HasLatterMessages { get; set; }
}
