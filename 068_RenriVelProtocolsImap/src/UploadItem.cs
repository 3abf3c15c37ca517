using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Mail.Classification;
using RenriVel.Storage;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Data;

namespace RenriVel.Protocols.Imap;

/// <summary>
/// The snooze and reply-reminder state of a message as stored on the server (in annotations, or
/// as custom flags where the server has no annotations). Compared by value, so messages with the
/// same state are stored in one command.
/// </summary>
internal readonly record struct SnoozeReplyInfo(DateTime? snoozedUntil, DateTime? notifyWhenNotRepliedUntil, bool notifyWhenReplied)
{
    public bool IsEmpty => snoozedUntil is null && notifyWhenNotRepliedUntil is null && !notifyWhenReplied;

    /// <summary>
    /// The custom flags telling the state; the dates as whole Unix seconds, as in
    /// SnoozedStoreDiff.GetOldFlag.
    /// </summary>
    public IEnumerable<string> ToFlags()
    {
        if (snoozedUntil is { } until)
            yield return "$SnoozedUntil_" + new DateTimeOffset(until).ToUnixTimeSeconds();
        if (notifyWhenNotRepliedUntil is { } notRepliedUntil)
            yield return "$NotifyWhenNotRepliedUntil_" + new DateTimeOffset(notRepliedUntil).ToUnixTimeSeconds();
        if (notifyWhenReplied)
            yield return "$NotifyWhenReplied";
    }
}

/// <summary>
/// A message being stored to the server (flags, tags, snooze state) or appended to it: a
/// snapshot of the values taken when the upload starts, with the server uid (0 while the message
/// is not on the server) and the mod-sequence the server answered.
/// </summary>
internal sealed class UploadItem
{
    public readonly MailItem mailItem;
    public readonly IMailRepositoryItem dataObject;
    public uint uid;
    public MailFlags flags;
    public long modseq;
    public readonly MailClassification originalClassification;
    public readonly SnoozeReplyInfo snoozeReply;

    public UploadItem(MailItem mailItem)
    {
        this.mailItem = mailItem;
        dataObject = mailItem.DataObject;
        mailItem.TryGetUid(out uid);
        flags = dataObject.Flags;
        originalClassification = dataObject.Classification;
        Tags = dataObject.CategoryNames.ToList();
        snoozeReply = new SnoozeReplyInfo(
            (dataObject.Flags & MailFlags.Snoozed) != 0 ? dataObject.ShowAfterDate : null,
            null,
            false);
    }

    /// <summary>The tags (category names) the message had when the upload started.</summary>
    public IReadOnlyList<string> Tags { get; private set; }

    /// <summary>Whether there is snooze or reply-reminder state to store with the message.</summary>
    public bool AppendSnoozeReply => !snoozeReply.IsEmpty;

    /// <summary>
    /// Takes the tags the server reported as the message's tags; true when they differ from the
    /// stored ones (the stored category names are then replaced).
    /// </summary>
    public bool AddTags(IReadOnlyCollection<string> newTags)
    {
        var names = dataObject.CategoryNames;
        if (names.Count == newTags.Count && newTags.All(names.Contains))
            return false;

        names.Clear();
        foreach (var tag in newTags)
            names.Add(tag);
        Tags = names.ToList();
        return true;
    }
}
