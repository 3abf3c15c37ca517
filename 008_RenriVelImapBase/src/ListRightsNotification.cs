/*
 * Parses a LISTRIGHTS reply into a mailbox name, an identifier and a list of rights strings. Each
 * field is read in turn by FolderNameParameter from whatever the previous read left of the line.
 */
using System.Buffers;
using System.IO.Pipelines;

namespace RenriVel.Imap.Base;

public sealed class ListRightsNotification : Notification
{
    /// <summary>
    /// Shared by every result that carries no identifier, so it must stay empty; Rights exposes it
    /// only as read-only.
    /// </summary>
    private static readonly List<string> EMPTY_LIST = new(0);

    public string Name { get; }

    public string Identifier { get; }

    public IReadOnlyList<string> Rights { get; }

    internal ListRightsNotification(string name, string identifier, IReadOnlyList<string> rights)
        : base("LISTRIGHTS")
    {
        Name = name;
        Identifier = identifier;
        Rights = rights;
    }

    /// <summary>
    /// A remainder of one byte or less after trimming counts as the end. With only a name,
    /// Identifier stays unset and Rights is the shared empty list. Otherwise each further value
    /// becomes one rights entry, in order: name, "bob", "lr", "w" gives Rights ["lr", "w"].
    /// </summary>
    internal static async ValueTask<ListRightsNotification> ParseFromInputAsync(LineSequence line, PipeReader reader, CancellationToken cancellationToken)
    {
        string identifier = null!;
        List<string> rights = EMPTY_LIST;

        (string name, line) = await FolderNameParameter.ParseInputAsync(reader, line, cancellationToken).ConfigureAwait(false);

        line = line.TrimStart();
        if (line.Length > 1)
        {
            (identifier, line) = await FolderNameParameter.ParseInputAsync(reader, line, cancellationToken).ConfigureAwait(false);
            line = line.TrimStart();
            rights = [];
            while (line.Length > 1)
            {
                (string r, line) = await FolderNameParameter.ParseInputAsync(reader, line, cancellationToken).ConfigureAwait(false);
                rights.Add(r);
            }
        }

        reader.AdvanceTo(in line);
        return new ListRightsNotification(name, identifier, rights);
    }
}
