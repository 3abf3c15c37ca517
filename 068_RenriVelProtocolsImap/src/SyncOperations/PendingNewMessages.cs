using System;
using System.Collections.Generic;
using RenriVel.Imap.Base;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Storage;
using RenriVel.Storage.Mail;

namespace RenriVel.Protocols.Imap.SyncOperations;

/// <summary>
/// A new Gmail message held back until its category is known; the categories of a batch are
/// searched in one go, then the message goes on with the values read from its notification.
/// </summary>
internal sealed record MessageWithoutGmailCategory(
    uint Uid,
    long ModSeq,
    IReadOnlyList<string> Tags,
    string MessageId,
    MailFlags Flags,
    DateTime? SnoozedUntil,
    DateTime? NotifyWhenNotRepliedUntil,
    bool NotifyWhenReplied,
    FetchNotification FetchNotification)
{
    /// <summary>Filled once the category search answered; Missing until then.</summary>
    public MailClassification Classification { get; init; } = MailClassification.Missing;
}

/// <summary>
/// A new message whose headers and structure are known, waiting for the part its preview text is
/// taken from.
/// </summary>
internal sealed record MessageWithoutPreview(
    ImapMail Mail,
    uint Uid,
    DateTime ReceiveDate,
    long ModSeq,
    IReadOnlyList<string> Tags,
    MailClassification Classification,
    MailFlags Flags,
    DateTime? SnoozedUntil,
    DateTime? NotifyWhenNotRepliedUntil,
    bool NotifyWhenReplied,
    BodyStructure PreviewPart,
    string PreviewPartName)
{
    public string? ThreadId { get; init; }
}

/// <summary>
/// A new message whose headers and structure are known, waiting for its body parts (hybrid mode
/// fetches them in size-limited batches).
/// </summary>
internal sealed record MessageWithoutBody(
    ImapMail Mail,
    uint Uid,
    DateTime ReceiveDate,
    long ModSeq,
    IReadOnlyList<string> Tags,
    MailClassification Classification,
    MailFlags Flags,
    DateTime? SnoozedUntil,
    DateTime? NotifyWhenNotRepliedUntil,
    bool NotifyWhenReplied)
{
    public string? ThreadId { get; init; }

    public string? Preview { get; init; }

    /// <summary>The part the preview is taken from; null when the message has no text part.</summary>
    public BodyStructure? BodyPart { get; init; }

    /// <summary>
    /// Every leaf part of the message with its IMAP section name ("1", "1.2", ...) and the name of
    /// its MIME header section ("1.MIME", "1.2.MIME").
    /// </summary>
    public IEnumerable<(string PartName, string HeaderName, BodyStructure Part)> EnumeratePartsToFetch()
        => EnumerateParts(Mail.MimeStructure, null);

    private static IEnumerable<(string PartName, string HeaderName, BodyStructure Part)> EnumerateParts(IMimePart part, string? section)
    {
        if (part.Subparts.Count == 0)
        {
            string name = section ?? "1";
            if (part is BodyStructure leaf)
                yield return (name, name + ".MIME", leaf);
            yield break;
        }

        for (int i = 0; i < part.Subparts.Count; i++)
        {
            string childSection = section is null ? (i + 1).ToString() : section + "." + (i + 1);
            foreach (var item in EnumerateParts(part.Subparts[i], childSection))
                yield return item;
        }
    }
}
