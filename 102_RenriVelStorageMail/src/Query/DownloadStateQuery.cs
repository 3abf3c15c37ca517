using RenriVel.Storage.Query;
using System.Linq;

namespace RenriVel.Storage.Mail.Query;

/// <summary>
/// Represents a condition where any records have a download state that matches
/// one of the specified values.
/// </summary>
public class DownloadStateQuery : ListQuery<ulong>
{
    /// <summary>
    /// Creates a new instance that matches all records with one of the
    /// specified <paramref name="state"/> values.
    /// </summary>
    /// <param name="state">
    /// Any number of <see cref="MailDownloadState"/> values.
    /// </param>
    public DownloadStateQuery(params MailDownloadState[] state) :
        base("downloadState", (IReadOnlyCollection<ulong>)state.Select(s => (ulong)s).ToArray())
    { }

    /// <summary>
    /// Creates a new instance that matches all records with the specified
    /// <paramref name="state"/> value.
    /// </summary>
    /// <param name="state">
    /// A <see cref="MailDownloadState"/> value.
    /// </param>
    public DownloadStateQuery(MailDownloadState state) :
        base("downloadState", (ulong)state)
    { }
}
