using System.IO.Pipelines;
using RenriVel.Imap.Base.Notifications;

namespace RenriVel.Imap.Base;

/// <summary>
/// The connection to an IMAP server (RFC 3501 / RFC 9051) over System.IO.Pipelines.
/// </summary>
public partial class Connection
{
    /// <summary>
    /// Takes over reading the data of a literal of the given size that arrived inside a response
    /// (a FETCH body, say), straight from the connection. Returns null to leave the literal to the
    /// default handling.
    /// </summary>
    public delegate ValueTask<IImapLiteral?> LiteralParameterHandlerDelegate(PipeReader reader, NotificationContext context, int size, CancellationToken cancellationToken);
}
