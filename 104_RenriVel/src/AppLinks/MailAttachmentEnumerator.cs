using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Mail;

namespace RenriVel.AppLinks;

/// <summary>
/// Produces the addressable (top-level) attachments of a mail structure in
/// 1-based, depth-first sibling order.
///
/// When TNEF containers (Winmail.dat) are present, the attachments and linked resources
/// unpacked from them are appended after all MIME-structure attachments, and the
/// containers themselves are marked as unpacked. Mail without such containers uses
/// the pure tree order.
/// </summary>
static class MailAttachmentEnumerator
{
    /// <summary>
    /// Indices are assigned once in traversal order and never renumbered, so an index stored
    /// elsewhere stays valid only while the MIME structure is unchanged.
    /// </summary>
    public static IReadOnlyList<MailAttachmentEntry> Enumerate(IMimePart rootPart)
    {
        var entries = new List<MailAttachmentEntry>();
        int nextFreeIndex = 1;

        rootPart.TraverseAttachments("root", "mixed",
            (path, part, root, isLinkedResource) =>
            {
                entries.Add(new MailAttachmentEntry(nextFreeIndex++,
                    Attachment.Create(part, rootPart, path), isLinkedResource,
                    isUnpackedContainer: false));
            });

        // Only MIME-part attachments with a path can be matched against unpacked entries by
        // prefix.
        var containers = entries
            .Where(entry => IsTnef(entry.Attachment) && GetPath(entry.Attachment) is not null)
            .ToList();

        // Without containers the result is exactly the traversal order and no view is built.
        if (containers.Count == 0)
            return entries;

        // The mail view exposes the unpacked TNEF content, which the raw traversal does not
        // report.
        var mailView = new RenriVel.Mail.MailView(rootPart);
        var unpacked = mailView.Attachments.Select(attachment => (attachment, isLinkedResource: false))
            .Concat(mailView.LinkedResources.Select(attachment => (attachment: (Attachment)attachment, isLinkedResource: true)))
            .Where(item => containers.Any(container => IsInside(
                GetPath(item.attachment), GetPath(container.Attachment)!)))
            .ToList();

        // Unpacked entries always follow every tree entry, so tree indices keep the same numbers
        // as in mail without containers.
        foreach (var item in unpacked)
            entries.Add(new MailAttachmentEntry(nextFreeIndex++, item.attachment,
                item.isLinkedResource, isUnpackedContainer: false));

        // A container is flagged only if at least one item was actually unpacked from it; an empty
        // or unreadable container keeps the flag false.
        for (int i = 0; i < entries.Count; i++)
        {
            var container = entries[i];

            if (containers.Contains(container)
                && unpacked.Any(item => IsInside(
                    GetPath(item.attachment), GetPath(container.Attachment)!)))
            {
                // Records are replaced rather than mutated, so the list holds the updated copy at
                // the same index.
                entries[i] = container with { IsUnpackedContainer = true };
            }
        }

        return entries;
    }

    private static string? GetPath(Attachment attachment) =>
        (attachment as MimePartAttachment)?.Path;

    private static bool IsTnef(Attachment attachment)
    {
        if (attachment is MimePartAttachment { MimePart.ContentType.MediaType: var mediaType })
        {
            return mediaType.Equals("application/ms-tnef", StringComparison.OrdinalIgnoreCase)
                || mediaType.Equals("application/vnd.ms-tnef", StringComparison.OrdinalIgnoreCase);
        }

        return false;
    }

    /// <summary>
    /// A path that merely starts with the container path but lacks ".tnef" is not treated as inside
    /// it.
    /// </summary>
    private static bool IsInside(string? path, string containerPath)
    {
        // Unpacked parts carry the container path followed by ".tnef" as their prefix.
        return path is not null
            && path.StartsWith(containerPath + ".tnef", StringComparison.Ordinal);
    }
}
