/*
 * Holds the three namespace groups a server reports: personal, other users' and shared.
 * SimpleNamespaceDescriptor stores values supplied in code. NamespaceNotification fills the same
 * INamespaceDescriptor shape by parsing a NAMESPACE reply, reading three lists in turn and
 * converting each entry through NamespaceListFromImapList.
 */
using System.IO.Pipelines;

namespace RenriVel.Imap.Base;

public class SimpleNamespaceDescriptor : INamespaceDescriptor
{
    private Namespace? personalNamespace;
    private Namespace[]? otherUserNamespaces;
    private Namespace[]? sharedNamespaces;

    public SimpleNamespaceDescriptor(Namespace? personal = null, Namespace[]? other = null, Namespace[]? shared = null)
    {
        personalNamespace = personal;
        otherUserNamespaces = other;
        sharedNamespaces = shared;
    }

    public Namespace? PersonalNamespace => personalNamespace;

    public Namespace[]? OtherUserNamespaces => otherUserNamespaces;

    public Namespace[]? SharedNamespaces => sharedNamespaces;
}

public sealed class NamespaceNotification : Notification, INamespaceDescriptor
{
    public Namespace? PersonalNamespace { get; }

    public Namespace[]? OtherUserNamespaces { get; }

    public Namespace[]? SharedNamespaces { get; }

    private NamespaceNotification(Namespace? personalNamespace, Namespace[]? otherUserNamespaces, Namespace[]? sharedNamespaces)
        : base("NAMESPACE")
    {
        PersonalNamespace = personalNamespace;
        OtherUserNamespaces = otherUserNamespaces;
        SharedNamespaces = sharedNamespaces;
    }

    internal static async ValueTask<NamespaceNotification> ParseFromInputAsync(LineSequence line, PipeReader reader, CancellationToken cancellationToken)
    {
        Namespace[]? sharedNamespaces;

        (IReadOnlyList<object?>? list, line) = await ListParameter.ParseInputAsync(reader, line, cancellationToken).ConfigureAwait(false);
        Namespace? personalNamespace;
        if (list is not null)
        {
            List<Namespace> nsDescriptors = [.. NamespaceListFromImapList(list, true)];
            // This is the only place where empty prefixes are let through. If any personal entry
            // has one, PersonalNamespace is left null; otherwise it is the first entry. For
            // example, (("INBOX." ".")) gives prefix "INBOX." with '.', while (("" "/")) gives
            // null.
            if (nsDescriptors.Any(ns => string.IsNullOrEmpty(ns.Prefix)))
            {
                personalNamespace = null;
            }
            else
            {
                personalNamespace = nsDescriptors.FirstOrDefault();
            }
        }
        else
        {
            personalNamespace = null;
            // Steps over the three NIL bytes so the next group is read after them.
            line = line.Slice(3); // NIL
        }

        Namespace[]? otherUserNamespaces;
        line = line.TrimStart();
        (list, line) = await ListParameter.ParseInputAsync(reader, line, cancellationToken).ConfigureAwait(false);
        if (list is not null)
        {
            otherUserNamespaces = [.. NamespaceListFromImapList(list)];
            // An empty list, or one whose entries were all skipped, is reported as null, the same
            // as NIL.
            if (otherUserNamespaces.Length == 0)
            {
                otherUserNamespaces = null;
            }
        }
        else
        {
            otherUserNamespaces = null;
            line = line.Slice(3); // NIL
        }

        line = line.TrimStart();
        (list, line) = await ListParameter.ParseInputAsync(reader, line, cancellationToken).ConfigureAwait(false);
        if (list is not null)
        {
            sharedNamespaces = [.. NamespaceListFromImapList(list)];
            if (sharedNamespaces.Length == 0)
            {
                sharedNamespaces = null;
            }
        }
        else
        {
            sharedNamespaces = null;
        }

        reader.AdvanceTo(in line);
        return new NamespaceNotification(personalNamespace, otherUserNamespaces, sharedNamespaces);
    }

    /// <summary>
    /// Lazily yields one Namespace for each entry that is a list of at least two items starting
    /// with a string; other entries are skipped silently. Any FormatException surfaces only when
    /// the result is enumerated.
    /// </summary>
    public static IEnumerable<Namespace> NamespaceListFromImapList(IReadOnlyList<object?> list, bool allowEmptyPrefix = false)
    {
        foreach (IReadOnlyList<object?> ns in list.OfType<IReadOnlyList<object?>>().Where(ns => ns.Count > 1 && ns[0] is string))
        {
            string prefix = (string)ns[0]!;
            if (string.IsNullOrEmpty(prefix))
            {
                if (!allowEmptyPrefix)
                {
                    continue;
                }

                prefix = string.Empty;
            }

            // The second item is the delimiter. NIL or an empty string gives none ('\0'), a string
            // gives its first character ("/" gives '/'), and any other type throws.
            switch (ns[1])
            {
                default:
                    throw new FormatException("Malformed input");

                case null:
                    yield return new Namespace(prefix);
                    break;

                case string delimiter:
                    if (delimiter.Length > 0)
                    {
                        yield return new Namespace(prefix, delimiter[0]);
                    }
                    else
                    {
                        yield return new Namespace(prefix);
                    }
                    break;
            }
        }
    }
}
