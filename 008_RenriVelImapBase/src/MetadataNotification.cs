/*
 * Parses a METADATA reply: the mailbox name, then an optional parenthesised list of alternating
 * keys and values, which becomes a dictionary.
 */
using System.IO.Pipelines;

namespace RenriVel.Imap.Base;

public sealed class MetadataNotification : Notification
{
    /// <summary>
    /// Returned when nothing or NIL follows the mailbox and shared between all such results, so it
    /// must never be filled.
    /// </summary>
    private static readonly Dictionary<string, object?> EMPTY_DIC = new(0);

    public string Mailbox { get; }

    public IReadOnlyDictionary<string, object?> Metadata { get; }

    private MetadataNotification(string mailbox, IReadOnlyDictionary<string, object?> metadata)
        : base("METADATA")
    {
        Mailbox = mailbox;
        Metadata = metadata;
    }

    internal static async ValueTask<MetadataNotification> ParseFromInputAsync(LineSequence line, PipeReader reader, CancellationToken cancellationToken)
    {
        Dictionary<string, object?> metadata = EMPTY_DIC;

        (string mailbox, line) = await FolderNameParameter.ParseInputAsync(reader, line, cancellationToken).ConfigureAwait(false);

        line = line.TrimStart();
        if (!line.IsEmpty)
        {
            IReadOnlyList<object?>? list;
            (list, line) = await ListParameter.ParseInputAsync(reader, line, cancellationToken).ConfigureAwait(false);

            if (list is not null)
            {
                metadata = [];
                // Pairs are taken two at a time; an odd trailing element is ignored, and a
                // repeated key keeps its last value. For example, ("/private/comment" "hi"
                // "/shared/x" NIL) gives two entries, the second with a null value. A key that is
                // not a string throws.
                for (int i = 0; i < list.Count - 1; i += 2)
                {
                    if (list[i] is string key)
                    {
                        metadata[key] = list[i + 1];
                    }
                    else
                    {
                        throw new FormatException("Was expecting metadata key as string");
                    }
                }
            }
        }

        reader.AdvanceTo(in line);
        return new MetadataNotification(mailbox, metadata);
    }
}
