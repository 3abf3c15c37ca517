/*
 * Parses a MYRIGHTS reply into the mailbox name and the rights text that follows it.
 */
using System.IO.Pipelines;
using System.Text;

namespace RenriVel.Imap.Base;

public sealed class MyRightsNotification : Notification
{
    public string Mailbox { get; }

    public string Rights { get; }

    internal MyRightsNotification(string mailbox, string rights)
        : base("MYRIGHTS")
    {
        Mailbox = mailbox;
        Rights = rights;
    }

    internal static async ValueTask<MyRightsNotification> ParseFromInputAsync(LineSequence line, PipeReader reader, CancellationToken cancellationToken)
    {
        string rights = string.Empty;

        (string name, line) = await FolderNameParameter.ParseInputAsync(reader, line, cancellationToken).ConfigureAwait(false);

        line = line.TrimStart();
        // The whole rest of the line is taken as ASCII rights text, for example "lrswi". A
        // remainder of one byte or less leaves Rights empty.
        if (line.Length > 1)
        {
            rights = line.Sequence.GetString(Encoding.ASCII);
        }

        reader.AdvanceTo(in line);
        return new MyRightsNotification(name, rights);
    }
}
