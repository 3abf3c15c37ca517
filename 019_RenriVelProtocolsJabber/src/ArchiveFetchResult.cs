using System;

namespace RenriVel.Protocols.Jabber;

/// <summary>
/// How far the message archive of one contact has been fetched: from when, the last message id the server
/// returned, and the counts that tell whether more remain.
/// </summary>
public class ArchiveFetchResult
{
    public DateTime DateTimeFrom { get; set; }

    public string? LastMessageId { get; set; }

    public int? TotalMessages { get; set; }

    public int? ReceivedMessages { get; set; }
}
