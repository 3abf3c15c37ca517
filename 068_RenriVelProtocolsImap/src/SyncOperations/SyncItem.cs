using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Storage;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail.Data;

namespace RenriVel.Protocols.Imap;

/// <summary>
/// One change read from the server, queued in the folder's SyncItems until it is written to the
/// database: a new message (item set), a change of an existing message's flags, mod-sequence,
/// tags, Gmail classification, snooze and reply notification, or a deletion (CreateDeleted; the
/// uid is then stored negated, so only positive uids name a message still on the server).
/// Flags of -1 mean "unchanged"; a classification of Missing means "not known".
/// </summary>
internal readonly struct SyncItem
{
    private static readonly MailFlags Unchanged = unchecked((MailFlags)(-1));

    public readonly long uid;
    public readonly MailItem? item;
    public readonly MailFlags flags;
    public readonly long modSeq;
    public readonly IReadOnlyList<string>? tags;
    public readonly MailClassification classification;
    public readonly DateTime? snoozedUntil;
    public readonly DateTime? notifyWhenNotRepliedUntil;
    public readonly bool notifyWhenReplied;

    /// <summary>A new message, to be inserted.</summary>
    public SyncItem(uint uid, MailItem item, long modSeq)
    {
        this.uid = uid;
        this.item = item;
        this.flags = Unchanged;
        this.modSeq = modSeq;
        this.tags = null;
        this.classification = MailClassification.Missing;
        this.snoozedUntil = null;
        this.notifyWhenNotRepliedUntil = null;
        this.notifyWhenReplied = false;
    }

    /// <summary>A change of an existing message.</summary>
    public SyncItem(uint uid, MailFlags flags, long modSeq, IReadOnlyList<string>? tags, MailClassification classification,
        DateTime? snoozedUntil, DateTime? notifyWhenNotRepliedUntil, bool notifyWhenReplied)
    {
        this.uid = uid;
        this.item = null;
        this.flags = flags;
        this.modSeq = modSeq;
        this.tags = tags;
        this.classification = classification;
        this.snoozedUntil = snoozedUntil;
        this.notifyWhenNotRepliedUntil = notifyWhenNotRepliedUntil;
        this.notifyWhenReplied = notifyWhenReplied;
    }

    private SyncItem(long uid)
    {
        this.uid = uid;
        this.item = null;
        this.flags = Unchanged;
        this.modSeq = 0;
        this.tags = null;
        this.classification = MailClassification.Missing;
        this.snoozedUntil = null;
        this.notifyWhenNotRepliedUntil = null;
        this.notifyWhenReplied = false;
    }

    /// <summary>The message is gone from the server (expunged or \Deleted).</summary>
    public static SyncItem CreateDeleted(uint uid) => new SyncItem(-(long)uid);

    public bool IsDeleted => uid < 0;

    /// <summary>The server uid of the message this item is about.</summary>
    public uint Uid => (uint)Math.Abs(uid);

    /// <summary>Whether the item carries anything to write.</summary>
    public bool HasChanged =>
        item is not null || uid < 0 || flags != Unchanged || tags is not null ||
        classification != MailClassification.Missing || snoozedUntil is not null ||
        notifyWhenNotRepliedUntil is not null || notifyWhenReplied;

    /// <summary>
    /// Applies the change to the stored message mi. Each changed message is added to updates under
    /// the array of the columns it changed (one array per combination, so messages changing the
    /// same columns are written together); updatesReady is set when anything was added. Flags
    /// outside the server's permanent flags (permanentFlagsComp is their complement) are local
    /// only and are kept as stored.
    /// </summary>
    public void Update(MailItem mi, ref Dictionary<string[], List<IMailRepositoryItem>>? updates, Stack<List<string>> stringLists,
        HashSet<string> tempSet, ref bool updatesReady, in MailFlags permanentFlagsComp)
    {
        var data = mi.DataObject;
        var changed = stringLists.Count > 0 ? stringLists.Pop() : new List<string>();
        changed.Clear();

        if (flags != Unchanged)
        {
            var newFlags = (data.Flags & permanentFlagsComp) | (flags & ~permanentFlagsComp);
            if (newFlags != data.Flags)
            {
                data.Flags = newFlags;
                changed.Add("flags");
            }
        }

        if (modSeq > 0 && !(data.VersionId is VersionId { IsLong: true } version && version.LongValue == modSeq))
        {
            data.VersionId = (VersionId)modSeq;
            changed.Add("versionId");
        }

        if (tags is not null)
        {
            tempSet.Clear();
            tempSet.UnionWith(tags);
            if (!tempSet.SetEquals(data.CategoryNames))
            {
                foreach (var name in data.CategoryNames.Where(n => !tempSet.Contains(n)).ToList())
                    data.CategoryNames.Remove(name);
                foreach (var name in tempSet)
                    data.CategoryNames.Add(name);
                changed.Add("categoryNames");
            }
            tempSet.Clear();
        }

        if (classification != MailClassification.Missing && classification != data.Classification)
        {
            data.Classification = classification;
            changed.Add("classification");
        }

        if (snoozedUntil is { } until && until != data.ShowAfterDate)
        {
            data.ShowAfterDate = until;
            changed.Add("showAfterDate");
        }

        if ((notifyWhenReplied || notifyWhenNotRepliedUntil is not null) && mi.MessageId is { } messageId &&
            mi.Folder?.ItemRepositories.MailRepository is { } repository)
            repository.StoreReplyNotificationMessageId(messageId.ToString(), notifyWhenReplied ? DateTime.UtcNow : null, notifyWhenNotRepliedUntil);

        if (changed.Count > 0)
        {
            updates ??= new Dictionary<string[], List<IMailRepositoryItem>>();
            string[]? key = null;
            foreach (var existing in updates.Keys)
                if (existing.SequenceEqual(changed))
                {
                    key = existing;
                    break;
                }

            if (key is null)
                updates.Add(key = changed.ToArray(), new List<IMailRepositoryItem>());
            updates[key].Add(data);
            updatesReady = true;
        }

        changed.Clear();
        stringLists.Push(changed);
    }
}
