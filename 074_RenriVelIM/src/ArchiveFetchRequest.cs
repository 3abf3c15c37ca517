using System;
using RenriVel.Contact;

namespace RenriVel.IM;

/// <summary>
/// Wraps one archive fetch for a single IM account, either over a date range or after a known
/// message ID.
/// </summary>
public class ArchiveFetchRequest
{

    /// <summary>
    /// Fetches by date range, and LastMessageId stays null.
    /// </summary>
    public ArchiveFetchRequest(ContactIM im, DateTime endDate, DateTime startDate, string? queryId = null)
    {
        Im = im;
        EndDate = endDate;
        StartDate = startDate;
        // Every request carries a query ID, a fresh GUID when the caller supplies none.
        QueryId = queryId ?? Guid.NewGuid().ToString();
    }

    /// <summary>
    /// Fetches messages after a known message ID, and StartDate stays null.
    /// </summary>
    public ArchiveFetchRequest(ContactIM im, DateTime endDate, string lastMessageId, string? queryId = null)
    {
        Im = im;
        EndDate = endDate;
        LastMessageId = lastMessageId;
        QueryId = queryId ?? Guid.NewGuid().ToString();
    }

    /// <summary>
    /// An unique ID of this query from an archive/MAM point of view
    /// </summary>
    public string QueryId { get; }

    /// <summary>
    /// IM/account to fetch chat for
    /// </summary>
    public ContactIM Im { get; private set; }

    /// <summary>
    /// Until date.
    /// </summary>
    public DateTime EndDate { get; private set; }

    /// <summary>
    /// From date.
    /// </summary>
    public DateTime? StartDate { get; private set; }

    /// <summary>
    /// If set, only more recent messages then after the message with given ID will be fetched.
    /// </summary>
    public string? LastMessageId { get; private set; }
}
