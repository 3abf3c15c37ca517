using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Imap.Base;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using MailFlags = RenriVel.Storage.MailFlags;

namespace RenriVel.Protocols.Imap.SyncOperations;

/// <summary>
/// The steps of ProcessFetchNotifications that turn a new message's FETCH into a queued sync item,
/// and the checks of what is still pending for a message.
/// </summary>
internal abstract partial class BaseSyncOperation
{
    /// <summary>
    /// Queues the new message for insertion (see WriteSyncItemsToDb) with its flags, tags,
    /// classification, snooze and reply state and Gmail thread. A message already stored (known
    /// flags other than the deleted marker) is only counted as progress.
    /// </summary>
    protected void NewMessageReady(IMail mail, DateTime receiveDate, uint uid, MailFlags flags, long modSeq,
        IReadOnlyList<string> tags, MailClassification classification, DateTime? snoozedUntil,
        DateTime? notifyWhenNotRepliedUntil, bool notifyWhenReplied, string? threadId, string? preview, ref int progress)
    {
        if (infoOldFlags != null && infoOldFlags.TryGetValue(uid, out MailFlags oldFlags) && oldFlags != unchecked((MailFlags)(-2L)))
        {
            progress++;
            return;
        }

        var item = new MailItem(mail, account.Configuration.ConfigurationUID, receiveDate, (UniqueId)(long)uid, (VersionId)modSeq,
            tags, classification);
        var dataObject = item.DataObject;
        dataObject.FolderId = folder.dataObject.Oid;
        // Keeps the HasAttachments the item took from the message's parts beside the server's flags.
        dataObject.Flags |= flags & ~MailFlags.Deleted;
        if (snoozedUntil is { } until)
        {
            dataObject.Flags |= MailFlags.Snoozed;
            dataObject.ShowAfterDate = until;
        }
        if (notifyWhenNotRepliedUntil is { } notRepliedUntil)
            dataObject.NotifyWhenNotReplied = notRepliedUntil;
        if (notifyWhenReplied)
            dataObject.NotifyWhenReplied = DateTime.MinValue;
        if (threadId is not null)
            dataObject.ConversationId = new ConversationId(threadId, ConversationKind.Undefined);

        infoOldFlags?.TryAdd(uid, unchecked((MailFlags)(-1L)));
        // Keeps the known UID range covering the message. minUid == 0 counts as "not yet set".
        if (uid > maxUid)
            maxUid = uid;
        else if (uid < minUid || minUid == 0)
            minUid = uid;
        if (modSeq > highestModSeq)
            highestModSeq = modSeq;
        sync.MissedMessages?.Remove(uid);
        sync.ServerSearchMessages?.Remove(uid);
        syncItems.Enqueue(new SyncItem(uid, item, modSeq));

        if (loggingEnabled)
            TraceLog($"New message {uid} ready{(preview is null ? "" : " with preview")}", null, nameof(NewMessageReady));
    }

    /// <summary>
    /// The new message of a FETCH that carried its header: built from the FETCH items (parsed
    /// whole when the FETCH carried the whole message), dated by INTERNALDATE, with the preview of
    /// the SNIPPET or PREVIEW extension and the Gmail thread id.
    /// </summary>
    protected void ProcessNewMailFetchNotificationRest(FetchNotification fn, ref int progress, uint uid, long modSeq,
        MailFlags flags, IReadOnlyList<string> tags, MailClassification classification, DateTime? snoozedUntil,
        DateTime? notifyWhenNotRepliedUntil, bool notifyWhenReplied)
    {
        var parts = fn.Parts;
        IMail mail;
        if (parts.TryGetValue("BODY[]", out var whole) || parts.TryGetValue("RFC822", out whole))
        {
            using var literal = whole.AsImapLiteralResponseParameter();
            mail = new MailParser(literal.GetStream());
        }
        else
            mail = new ImapMail(parts, context.ServerType == ImapServerType.Outlook);
        var receiveDate = parts.TryGetValue("INTERNALDATE", out var internalDate) && internalDate is not null
            ? new MailDateTime(internalDate.AsImapString(true)).UniversalTime
            : DateTime.UtcNow;
        string? preview = null;
        if (!(hasSnippetExt && TryGetSnippet(parts, out preview)) && hasPreviewExt)
            TryGetPreview(parts, out preview);
        fn.TryGetThreadId(out string? threadId);

        // Without a preview from the server, the message waits for its text part to be fetched
        // (see FetchPreviewsAsync).
        if (preview is null && downloadPreviews && mail is ImapMail imapMail &&
            imapMail.TryGetPreviewPart(true, out var previewPart, out var previewPartName) && previewPart is BodyStructure previewStructure)
        {
            sync.MessagesForPreviewFetch.TryAdd(uid, new MessageWithoutPreview(imapMail, uid, receiveDate, modSeq, tags, classification,
                flags, snoozedUntil, notifyWhenNotRepliedUntil, notifyWhenReplied, previewStructure, previewPartName) { ThreadId = threadId });
            return;
        }

        NewMessageReady(mail, receiveDate, uid, flags, modSeq, tags, classification, snoozedUntil,
            notifyWhenNotRepliedUntil, notifyWhenReplied, threadId, preview, ref progress);
    }

    /// <summary>
    /// Reads FLAGS (with the keywords as tags where the server keeps tags as keywords), Gmail's
    /// labels, MODSEQ and the snooze and reply annotations of the FETCH. False when the FETCH lacks
    /// FLAGS, or MODSEQ under CONDSTORE, or the labels on Gmail.
    /// </summary>
    protected bool CheckFlagsModSeqItemsPack(out MailFlags flags, out long modSeq, out IReadOnlyList<string> tags,
        out DateTime? snoozedUntil, out DateTime? notifyWhenNotRepliedUntil, out bool notifyWhenReplied, ref FetchNotification fn)
    {
        var (readFlags, labels) = fn.GetFlagsAndLabels(context.SupportsCustomFlagsAsTags, out bool hasFlags, out bool hasLabels,
            out snoozedUntil, out notifyWhenNotRepliedUntil, out notifyWhenReplied, () => new List<string>());
        flags = readFlags;
        tags = (IReadOnlyList<string>?)labels ?? Array.Empty<string>();
        bool hasModSeq = fn.TryGetModSeq(out modSeq);

        return hasFlags && (!condstore || hasModSeq) && (!gmail || hasLabels);
    }

    /// <summary>The UIDs of new messages being downloaded or queued for insertion, not yet written.</summary>
    protected IEnumerable<uint> GetPendingNewMessageUids()
    {
        foreach (var uid in sync.MessagesAwaitingBody.Keys)
            yield return uid;
        foreach (var uid in sync.MessagesAwaitingPreview.Keys)
            yield return uid;
        foreach (var uid in sync.MessagesForPreviewFetch.Keys)
            yield return uid;
        foreach (var message in sync.MessagesForBodyFetch)
            yield return message.Uid;
        if (sync.MessagesForGmailCategorySearch is { } categorySearch)
            foreach (var uid in categorySearch.Keys)
                yield return uid;
        foreach (var syncItem in syncItems)
            if (syncItem.item is not null)
                yield return (uint)syncItem.uid;
    }

    /// <summary>
    /// Moves the messages waiting for a preview to the part fetches of FetchPreviewsAsync, by part
    /// name: plain parts of up to 1024 bytes and HTML parts of up to 4096 bytes whole, longer ones
    /// by their first bytes. The replies complete the messages (MessagesAwaitingPreview).
    /// </summary>
    private void PreparePreviewParts()
    {
        plainPreviewParts ??= new Dictionary<string, SequenceSet>();
        htmlPreviewParts ??= new Dictionary<string, SequenceSet>();
        wholePlainPreviewParts ??= new Dictionary<string, SequenceSet>();
        wholeHtmlPreviewParts ??= new Dictionary<string, SequenceSet>();

        foreach (var (uid, message) in sync.MessagesForPreviewFetch)
        {
            bool html = message.PreviewPart.ContentType.Subtype.Equals("html", StringComparison.OrdinalIgnoreCase);
            long length = message.PreviewPart.ContentLength;
            var parts = html
                ? (length > 0 && length <= 4096 ? wholeHtmlPreviewParts : htmlPreviewParts)
                : (length > 0 && length <= 1024 ? wholePlainPreviewParts : plainPreviewParts);
            if (!parts.TryGetValue(message.PreviewPartName, out var uids))
                parts[message.PreviewPartName] = uids = new SequenceSet();
            uids.Add(uid);
            sync.MessagesAwaitingPreview[uid] = message;
        }

        sync.MessagesForPreviewFetch.Clear();
    }

    protected bool IsNewMessagePending(uint uid) => GetPendingNewMessageUids().Contains(uid);

    /// <summary>
    /// Whether a flag change of the message is taken: under limited sync only for messages of the
    /// synchronized range or found by a server search.
    /// </summary>
    protected bool ShouldProcessMessageUpdate(uint uid)
        => sync.LimitedSyncMessages is not { } limited || limited.Contains(uid) || sync.ServerSearchMessages?.Contains(uid) == true;

    /// <summary>
    /// Whether the FETCH carries body parts of the message waiting for them; the message comes
    /// back null once all its parts arrived, else as it was.
    /// </summary>
    protected static bool CheckBodyItem(Dictionary<string, object> parts, MessageWithoutBody message, out MessageWithoutBody? remaining)
    {
        var partNames = message.EnumeratePartsToFetch().Select(p => "BODY[" + p.PartName + "]").ToList();
        int received = partNames.Count(parts.ContainsKey);
        remaining = received == partNames.Count ? null : message;
        return received > 0;
    }

    /// <summary>Whether the FETCH carries the preview part (whole or its first bytes); its value comes out.</summary>
    protected static bool CheckPreviewItem(BodyStructure previewPart, Dictionary<string, object> parts, string previewPartName, out object? partDataContainer)
    {
        partDataContainer = parts.FirstOrDefault(kvp => kvp.Key.StartsWith("BODY[" + previewPartName + "]", StringComparison.OrdinalIgnoreCase)).Value;
        return partDataContainer is not null;
    }

    /// <summary>
    /// The preview text of the fetched part: decoded by its transfer encoding and charset, HTML
    /// tags dropped, white space folded, cut at 256 characters.
    /// </summary>
    protected static string? ExtractPreview(object? partDataContainer, BodyStructure previewPart)
    {
        if (partDataContainer is null)
            return null;

        System.Text.Encoding encoding;
        try
        {
            encoding = System.Text.Encoding.GetEncoding(previewPart.ContentType.CharSet ?? "utf-8");
        }
        catch (ArgumentException)
        {
            encoding = System.Text.Encoding.UTF8;
        }

        string text;
        using (var literal = partDataContainer.AsImapLiteralResponseParameter())
        {
            var stream = literal.GetStream();
            System.IO.Stream decoded = previewPart.ContentTransferEncoding switch
            {
                ContentTransferEncoding.Base64 => new RenriVel.Streams.Base64DecodeStream(stream),
                ContentTransferEncoding.QuotedPrintable => new RenriVel.Streams.QuotedPrintableStream(stream),
                _ => stream,
            };
            using var reader = new System.IO.StreamReader(decoded, encoding);
            text = reader.ReadToEnd();
        }

        if (previewPart.ContentType.Subtype.Equals("html", StringComparison.OrdinalIgnoreCase))
            text = System.Text.RegularExpressions.Regex.Replace(text, "<[^>]*>", " ");
        text = System.Text.RegularExpressions.Regex.Replace(text, @"\s+", " ").Trim();
        return text.Length > 256 ? text.Substring(0, 256) : text;
    }

    /// <summary>
    /// Finds the Gmail categories of the new messages held back for them, one X-GM-RAW search per
    /// category among their message ids; the messages then go on at the next pass of
    /// ProcessFetchNotifications (MessagesWithGmailCategory).
    /// </summary>
    private async ValueTask ProcessPriorityUpdatesSearchGmailCategoriesAsync(CancellationToken cancellationToken)
    {
        var pending = sync.MessagesForGmailCategorySearch!;
        sync.MessagesForGmailCategorySearch = null;
        var byUid = new Dictionary<uint, MessageWithoutGmailCategory>(pending);
        var msgIds = byUid.Values.Select(m => m.MessageId).ToList();

        foreach (GMailCategory category in new[] { GMailCategory.Personal, GMailCategory.Social, GMailCategory.Promotions, GMailCategory.Updates, GMailCategory.Forums })
        {
            cancellationToken.ThrowIfCancellationRequested();
            await context.Connection.RunUidGmailSearchCommand(category.GetQuery(), msgIds, uids =>
            {
                foreach (var uid in uids)
                    if (byUid.TryGetValue(uid, out var message))
                        byUid[uid] = message with { Classification = category.GetClassification() };
            }).ConfigureAwait(false);
        }

        var ready = sync.MessagesWithGmailCategory ??= new Dictionary<uint, MessageWithoutGmailCategory>();
        foreach (var (uid, message) in byUid)
            ready[uid] = message.Classification == MailClassification.Missing
                ? message with { Classification = GMailCategory.None.GetClassification() }
                : message;

        priorityUpdatesLevel--;
    }

    /// <summary>
    /// Hybrid mode: the bodies of the new messages queued for them are fetched part by part (see
    /// FetchPartialMessagesAsync); the FETCH replies complete the messages in
    /// ProcessFetchNotifications (MessagesAwaitingBody).
    /// </summary>
    private async ValueTask ProcessPriorityUpdatesSlowFetchMessageBodiesAsync(CancellationToken cancellationToken)
    {
        foreach (var message in sync.MessagesForBodyFetch)
            sync.MessagesAwaitingBody[message.Uid] = message;

        await FetchPartialMessagesAsync(sync.MessagesForBodyFetch, cancellationToken).ConfigureAwait(false);
        priorityUpdatesLevel--;
    }
}
