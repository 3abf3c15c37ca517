/*
 * Turns Slack message records fetched through the chat client into stored chat messages and keeps
 * those stored items current. History, thread, search, mention and star requests each fetch a page
 * of raw messages and pass them to StoreMessages or StoreSearchResult. Both look up existing items
 * by the message's ts string and compose new ones only through GetRepositoryMessage.
 * GetRepositoryMessage resolves the sender, derives the message type and flags, formats the text,
 * and collects attachments and reactions. The event handlers for deletes, edits, reactions and
 * thread state change already-stored items in place, using the account's contacts and chat folders
 * as shared state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Contact;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.IM;
using RenriVel.Storage.Query;
using RenriVel.IM;
using RenriVel.Attachments;
using System.Web;
using System.Reflection;
using RenriVel.Accounts.IM;
using RenriVel.Storage.Contact.Data;
using RenriVel.Protocols.Slack.Client;

namespace RenriVel.Protocols.Slack;

/// <summary>
/// Keeps no message state of its own apart from the text formatter; every lookup goes through the
/// account's ContactsFolder and ChatFolder, so results depend on what has already been stored
/// there.
/// </summary>
class MessageSynchronizer
{
    public SlackAccount Account { get; }
    public SlackClient ChatClient => Account.ChatClient;
    public SlackSynchronizer SlackSynchronizer { get; }
    public CancellationToken CancellationToken => Account.CancellationToken;
    public Folder ContactsFolder => Account.ContactsFolder;
    public Folder ChatFolder => Account.ChatFolder;

    /// <summary>
    /// Built once per instance and bound to the current user's id and a contact lookup, so mention
    /// detection and text formatting resolve user ids against the contacts folder.
    /// </summary>
    readonly MessageTextFormatter textFormatter;


    public MessageSynchronizer(SlackAccount slackAccount, SlackSynchronizer slackSynchronizer)
    {
        Account = slackAccount;
        SlackSynchronizer = slackSynchronizer;
        // A null UserUin becomes an empty string. The lambda reads slackAccount.ContactsFolder on
        // every call, so it also sees contacts added after construction.
        textFormatter = new MessageTextFormatter(slackAccount.UserUin ?? string.Empty, uin => slackAccount.ContactsFolder.ContactItems.FindItemByUniqueId(uin), slackAccount);
    }

    /// <summary>
    /// Fetches one page of up to 30 messages, starting from the cursor saved in the contact's
    /// LastMessage, and saves the returned next cursor back for the following sync. Multichat and
    /// huddle contacts get an empty result. Only messages that were already stored are returned;
    /// newly composed ones reach the account through OnMessagesReceived inside StoreMessages
    /// instead.
    /// </summary>
    internal async Task<IEnumerable<IIMMessage>> SyncChannelHistoryAsync(ContactItem channel, CancellationToken cancellationToken)
    {
        string? latest = null;

        var imContact = channel.GetContactIM();
        if (imContact.ContactType == IMContactType.Multichat || imContact.ContactType == IMContactType.Huddle)
            return Enumerable.Empty<IIMMessage>();

        if (imContact.LastMessage != null)
        {
            latest = imContact.LastMessage;
        }
        var history = await ChatClient.GetCommunicationHistoryAsync(imContact.Uin, null, null, true, new PageInfo(latest, 30), false, cancellationToken).ConfigureAwait(false);

        // A response without a next cursor stores "0" rather than null, and the next call then
        // passes "0" as the page cursor. Example: saved cursor "abc" and no metadata gives latest
        // = "0", which differs from "abc", so the contact is updated.
        latest = history.response_metadata?.next_cursor ?? "0";
        // The contact is written only when the cursor actually changed, not on every sync.
        if (latest != imContact.LastMessage)
        {
            imContact = imContact.WithLastMessage(latest);
            channel.UpdatePrimaryIM(imContact);
        }

        var (_, _, messages) = await StoreMessages(channel, history.messages, returnOnlyStored: true, cancellationToken).ConfigureAwait(false);
        return messages;
    }

    /// <summary>
    /// For multichat contacts the SpecificUin is used both for the server request and for the
    /// contact lookup; other types use Uin. The page size defaults to 20.
    /// </summary>
    internal async Task<ChatPage> GetMessages(ContactIM user, string? oldest, string? latest, string? cursor, int? pageSize, CancellationToken cancellationToken)
    {
        var uin = user.ContactType == IMContactType.Multichat ? user.SpecificUin : user.Uin;
        var result = await ChatClient.GetCommunicationHistoryAsync(uin, latest, oldest, true, new PageInfo(cursor, pageSize ?? 20), true, cancellationToken).ConfigureAwait(false);
        cursor = result.response_metadata?.next_cursor;

        var contact = ContactsFolder.ContactItems.FindItemByUniqueId(uin);

        var (first, last, messages) = await StoreMessages(contact, result.messages, false, cancellationToken).ConfigureAwait(false);

        var hasMore = result.HasMore;

        // ArchiveLoading is true when fewer messages came back than the server sent. Example: 20
        // received and 2 without a resolvable sender gives 18 composed, so the flag is set.
        return new ChatPage(messages, result.response_metadata?.next_cursor, hasMore, first, last)
        {
            ArchiveLoading = messages.Count() != result.messages.Length,
        };
    }
    /// <summary>
    /// Splits a page into messages not yet in the chat folder, which are composed concurrently with
    /// the Archive type, and messages already stored, which are loaded without their full item. New
    /// non-null messages are announced once through OnMessagesReceived. First and last are the
    /// earliest and latest by Time across both groups, even when returnOnlyStored limits the
    /// returned list to the stored group.
    /// </summary>
    private async Task<(IIMMessage? first, IIMMessage? last, IEnumerable<IIMMessage>)> StoreMessages(ContactItem channel, IEnumerable<SlackCommunicationHistory.Message> messages, bool returnOnlyStored, CancellationToken cancellationToken)
    {
        var tasks = new List<Task<IIMMessage?>>();
        var storedMessages = new List<IIMMessage>();

        // process the messages in the order they were sent
        foreach (var item in messages.OrderBy(m => m.ts.Date))
        {
            // The ts string is the key both for this existence check and as the unique id that
            // GetRepositoryMessage gives a composed message.
            if (ChatFolder.ChatMessageItems.GetCount(new UniqueIdQuery<string>(item.ts.ToString())) == 0)
            {
                var task = GetRepositoryMessage(item, channel, MessageType.Archive, cancellationToken);
                tasks.Add(task);
            }
            else
            {
                // The null-forgiving operator relies on the count check above having found a
                // matching item.
                var message = ChatFolder.ChatMessageItems.FindItemByUniqueId(item.ts.ToString(), loadFullItem: false)!;
                storedMessages.Add(message);
            }
        }

        // wait for unloaded messages retrieved from the server
        var preload = (await Task.WhenAll(tasks).ConfigureAwait(false)).OfType<IIMMessage>();

        if (preload.Any())
        {
            Account.OnMessagesReceived(preload);
        }

        // sort together (and always in the same order) - see https://learn.microsoft.com/en-us/dotnet/api/system.linq.enumerable.order#stability 
        var result = preload.Concat(storedMessages).OrderBy(m => m.Time).ToList();

        // For an empty page both first and last are null.
        var last = result.LastOrDefault();
        var first = result.FirstOrDefault();

        return returnOnlyStored ? (first, last, storedMessages) : (first, last, result);
    }

    /// <summary>
    /// Builds a composed message from one raw record. It returns null for a record with no user or
    /// bot that carries a comment, and for a sender not found among the contacts. A bot missing
    /// locally is fetched and stored through SlackSynchronizer before it is used as the sender.
    /// </summary>
    async Task<IIMMessage?> GetRepositoryMessage(SlackCommunicationHistory.Message item, ContactItem channel, MessageType defaultMessageType, CancellationToken cancellationToken)
    {
        ContactItem? contactItem = null;
        // The thread_broadcast subtype marks a SubThread. Subtypes starting with "channel" or
        // "group" are treated as system messages, whose text comes from GetSystemMessageText.
        var isSubThread = item.subtype == "thread_broadcast";
        var isSystemMessage = item.subtype?.StartsWith("channel") == true || item.subtype?.StartsWith("group") == true;
        if (item.user != null)
        {
            contactItem = ContactsFolder.ContactItems.FindItemByUniqueId(item.user);
        }
        else if (item.bot_id != null)
        {
            contactItem = ContactsFolder.ContactItems.FindItemByUniqueId(item.bot_id);
            if (contactItem == null)
                contactItem = await SlackSynchronizer.GetAndStoreBot(item.bot_id, cancellationToken).ConfigureAwait(false);
        }
        else if (item.comment != null)
        {
            return null;
        }
        if (contactItem == null)
            return null;

        var thread = item.thread_ts?.ToString() ?? string.Empty;

        // Type derivation: a thread_broadcast record is SubThread whatever its thread_ts.
        // Otherwise thread_ts equal to ts gives Thread, a different thread_ts gives ThreadReply,
        // and no thread_ts gives Standard. Any default above None is OR'd in, so a reply loaded by
        // StoreMessages becomes ThreadReply|Archive.
        MessageType type = MessageType.Standard;
        if (isSubThread)
            type = MessageType.SubThread;
        else if (thread != string.Empty)
        {
            var tsType = item.thread_ts == item.ts ? MessageType.Thread : MessageType.ThreadReply;
            type = tsType;
        }
        if (defaultMessageType > MessageType.None)
        {
            type |= defaultMessageType;
        }

        // Outgoing only when the sender's user id matches the configured Slack user id; bot
        // records have no user and are always Incoming.
        var flags = item.user != null && item.user == Account.SlackConfiguration.UserId ? IMFlags.Outgoing : IMFlags.Incoming;

        // A missing channel is filled from the channel contact's unique id, because
        // ComposeInlineAttachments needs message.channel to fetch the record again.
        if (item.channel == null)
            item.channel = channel.DataObject.UniqueId;

        // Attachments are composed before the flags are finished, because HasAttachments depends
        // on the result.
        var files = await ComposeAttachments(item, cancellationToken).ConfigureAwait(false);
        if (files.Any())
            flags |= IMFlags.HasAttachments;
        if (item.is_starred)
            flags |= IMFlags.IsStarred;
        if (item.is_locked == true)
            flags |= IMFlags.IsLocked;
        if (isSystemMessage)
            flags |= IMFlags.System;
        if (item.edited?.ts != null)
            flags |= IMFlags.Edited;
        if (item.subtype == "tombstone")
            flags |= IMFlags.Deleted;

        if (MessageHasMentionMe(item))
            flags |= IMFlags.HasMentionMe;

        // if this is a reply, update the root item
        if (type.HasFlag(MessageType.ThreadReply))
        {
            // The root's unique id is its ts, so the reply's thread string finds it. A stored root
            // gets Thread set to its own ts and the Thread type bit; a root that isn't stored is
            // left alone here.
            var root = ChatFolder.ChatMessageItems.FindItemByUniqueId(thread, false);

            if (root != null)
            {
                root.Thread = thread;
                root.MessageType |= MessageType.Thread;
            }
        }
        var reactions = ParseReactions(item);

        var message = isSystemMessage ? textFormatter.GetSystemMessageText(item) : textFormatter.FormatText(item);

        // default to Default unless the server reports a subscription
        var subscription = item.subscribed.GetValueOrDefault() ? ChatNotificationsType.All : ChatNotificationsType.Default;
        // A null reply_users becomes an empty array so the Contains check below can run.
        var users = item.reply_users ?? [];

        // if we are mentioned, are the author or replied, we subscribe to this thread
        if (flags.HasFlag(IMFlags.HasMentionMe) || item.user == Account.UserUin || users.Contains(Account.UserUin))
            subscription = ChatNotificationsType.All;

        // Only thread roots get ThreadInfo. When thread_ts is null the comparison with ts is
        // false, so plain messages get null. Missing counts default to 0 and missing dates to
        // DateTime.MinValue, and both ids start at 0.
        ThreadInfo? threadInfo = item.thread_ts == item.ts ? new ThreadInfo(
            Oid: 0,
            ParentId: 0,
            Subscription: subscription,
            ReplyCount: item.reply_count ?? 0,
            ReplyUsersCount: item.reply_users_count ?? 0,
            ReplyUsers: item.reply_users ?? [],
            LastReply: item.latest_reply?.Date ?? DateTime.MinValue,
            LastRead: item.last_read?.Date ?? DateTime.MinValue,
            LastMessage: null
            ) : null;

        // The sender's unique id, the ts date as the message time, the thread string (empty
        // outside threads) and the ts string as the message's unique id go into the composer.
        return new IMMessageComposer(channel.DataObject.Oid, contactItem, channel, IMType.Slack, contactItem.DataObject.UniqueId,
            flags, item.ts.Date, thread, string.Empty, message, type, item.ts.ToString(), threadInfo,
            files, reactions);
    }

    internal bool MessageHasMentionMe(SlackCommunicationHistory.Message message)
    {
        return textFormatter.HasMentionMe(message);
    }

    /// <summary>
    /// Produces one ItemReaction per user per reaction name and skips users not among the contacts.
    /// Example: reaction "x" with users A and B, where only A is known, yields one entry. Names not
    /// in CustomEmoji get a null url.
    /// </summary>
    private List<ItemReaction> ParseReactions(SlackCommunicationHistory.Message message)
    {
        var list = new List<ItemReaction>();
        if (message.reactions == null)
            return list;

        foreach (var reaction in message.reactions)
        {
            foreach (var user in reaction.users)
            {
                var uniqueId = user;
                var item = ContactsFolder.ContactItems.FindItemByUniqueId(uniqueId);
                if (item != null)
                {
                    Account.CustomEmoji.TryGetValue(reaction.name, out string? url);

                    list.Add(new ItemReaction(item.DataObject.Oid, uniqueId, reaction.name, url));
                }
            }
        }
        return list;
    }

    /// <summary>
    /// When the message has files, each accessible file with a name becomes an attachment.
    /// Otherwise the message text is searched for inline file references. Cancellation is checked
    /// before any work and again before each file.
    /// </summary>
    private async Task<ICollection<IAttachment>> ComposeAttachments(SlackCommunicationHistory.Message message, CancellationToken cancellationToken)
    {
        ICollection<IAttachment> attachments = new List<IAttachment>();

        cancellationToken.ThrowIfCancellationRequested();

        if (message.files?.Length > 0)
        {
            foreach (var file in message.files)
            {
                if (CanAccessFile(file))
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    // files without a name cannot be shared
                    if (file.name != null)
                    {
                        var attachment = await ComposeAttachment(file, cancellationToken).ConfigureAwait(false);
                        attachments.Add(attachment);
                    }
                }
            }
        }
        else
        {
            attachments = await ComposeInlineAttachments(message, cancellationToken).ConfigureAwait(false);
        }
        return attachments;
    }

    /// <summary>
    /// Fetches the message itself again (oldest and latest both set to its ts, page size 1) in the
    /// hope that the server copy lists files. If it does, that copy goes to ComposeAttachments, and
    /// because it has files the call does not come back here. Only when no files are found are the
    /// referenced URLs resolved one by one.
    /// </summary>
    async Task<ICollection<IAttachment>> ComposeInlineAttachments(SlackCommunicationHistory.Message message, CancellationToken cancellationToken)
    {
        // a message can contain multiple <urls>, each may reference a file
        List<IAttachment> attachments = [];

        var inlineReferences = textFormatter.GetInlineAttachments(message.text);
        if (inlineReferences.Count > 0)
        {
            if (message.channel != null)
            {
                var ts = message.ts.ToString();
                SlackCommunicationHistory.Rootobject inlined = await ChatClient.GetCommunicationHistoryAsync(message.channel, ts, ts, true, new PageInfo(null, 1), true, cancellationToken).ConfigureAwait(false);
                if (inlined.messages.FirstOrDefault()?.files?.Length > 0)
                    return await ComposeAttachments(inlined.messages[0], cancellationToken).ConfigureAwait(false);
            }
        }

        foreach (var url in inlineReferences)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // Uri.Segments keeps the trailing slashes: the path "/a/b/c/d" gives "/", "a/", "b/",
            // "c/", "d". Five segments therefore means at least four path parts. Index 1 is
            // compared with "files", and index 3, trimmed, is the file id.
            if (url.Segments.Length >= 5)
            {
                string kind = url.Segments[1].Trim('/');    // files
                _ = url.Segments[2];              // -
                string fileId = url.Segments[3].Trim('/');
                _ = url.Segments[4];              // /

                // the file info request may return file_not_found for a while, so retry a few times before we give up
                if (kind == "files")
                {
                    // At most five attempts, with delays of 100, 200, 300, 400 and 500 ms after
                    // each file_not_found error. Other exceptions propagate. A successful fetch
                    // ends the loop even when the file turns out to be inaccessible.
                    for (int i = 0; i < 5; i++)
                    {
                        try
                        {
                            SlackFileInfo.Rootobject slackFile = await ChatClient.GetFileInfoAsync(fileId, cancellationToken).ConfigureAwait(false);
                            if (CanAccessFile(slackFile.file))
                            {
                                IAttachment attachment = await ComposeAttachment(slackFile.file, cancellationToken).ConfigureAwait(false);
                                attachments.Add(attachment);
                            }
                            break;
                        }
                        catch (SlackException ex) when (ex.ErrorCode == "file_not_found")
                        {
                            // wait a bit before retrying
                            await Task.Delay(100 * (i + 1), cancellationToken).ConfigureAwait(false);
                        }
                    }

                }
            }
        }

        return attachments;
    }

    /// <summary>
    /// Only the listed mode and file_access values reject a file; a null or any other value is
    /// accepted.
    /// </summary>
    bool CanAccessFile(SlackCommunicationHistory.File file)
    {
        // tombstone indicates a deleted file, hidden_by_limit a file hidden after the file size limit was reached
        if (file.mode == "tombstone" || file.mode == "hidden_by_limit")
            return false;

        if (file.file_access == "access_denied" || file.file_access == "file_not_found")
            return false;

        return true;
    }

    /// <summary>
    /// Without thumb_360 the preview is Stream.Null. The stream is disposed once
    /// CreateWebReferenceWithPreview returns, whether or not it throws.
    /// </summary>
    private async Task<IAttachment> ComposeAttachment(SlackCommunicationHistory.File file, CancellationToken cancellationToken)
    {
        Stream thumb = Stream.Null;

        var url = file.thumb_360;
        if (!string.IsNullOrEmpty(url))
        {
            thumb = await ChatClient.GetContentStreamAsync(url, cancellationToken).ConfigureAwait(false);
        }

        try
        {
            return AttachmentComposer.CreateWebReferenceWithPreview(file.name!, file.name!, file.url_private_download, thumb, file.mimetype);
        }
        finally
        {
            thumb?.Dispose();
        }
    }

    /// <summary>
    /// Pages of 20 replies; the thread root is filtered out by dropping records whose ts equals
    /// thread_ts.
    /// </summary>
    public async Task<ChatPage> GetThreadHistoryAsync(ContactItem channel, string channelId, string ts, string? cursor, CancellationToken cancellationToken)
    {
        var history = await ChatClient.GetThreadHistoryAsync(channelId, ts, new PageInfo(cursor, 20), cancellationToken).ConfigureAwait(false);
        var (first, last, messages) = await StoreMessages(channel, history.messages.Where(m => m.ts != m.thread_ts), false, cancellationToken).ConfigureAwait(false);
        return new ChatPage(messages, history.response_metadata?.next_cursor, history.HasMore, first, last);
    }

    /// <summary>
    /// A stored root is returned as the full item. Otherwise the single record is fetched, and only
    /// a tombstone (deleted) root is stored, as a search result; any other unstored root yields
    /// null.
    /// </summary>
    public async Task<IIMMessage?> GetThreadMessageAsync(string channelId, string ts, CancellationToken cancellationToken)
    {
        var root = ChatFolder.ChatMessageItems.FindItemByUniqueId(ts, true);
        if (root != null)
            return root;

        var result = await ChatClient.GetCommunicationHistoryAsync(channelId, ts, ts, true, new PageInfo(null, 1), true, cancellationToken).ConfigureAwait(false);
        if (result.messages.Length == 0)
            return null;

        var item = result.messages[0];
        if (item.subtype == "tombstone")
        {
            item.channel = channelId;
            return await StoreSearchResult(item, cancellationToken).ConfigureAwait(false);
        }

        return null;
    }

    /// <summary>
    /// Entry point for live messages: no default type, and a reply triggers a refresh of its thread
    /// root.
    /// </summary>
    public Task<IIMMessage?> ProcessNewMessage(SlackCommunicationHistory.Message root, CancellationToken cancellationToken)
    {
        return ProcessNewMessage(root, MessageType.None, loadThreadReplies: true, cancellationToken);
    }

    private async Task<IIMMessage?> ProcessNewMessage(SlackCommunicationHistory.Message root, MessageType defaultMessageType, bool loadThreadReplies, CancellationToken cancellationToken)
    {
        var items = ContactsFolder.ContactItems;

        // Records whose channel id isn't a known contact are ignored.
        if (items.FindItemByUniqueId(root.channel!) is not ContactItem channel)
        {
            return null;
        }

        return await ProcessNewMessage(root, channel, defaultMessageType, loadThreadReplies, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// The composed message is returned but not stored here; callers such as StoreSearchResult add
    /// it to the history.
    /// </summary>
    private async Task<IIMMessage?> ProcessNewMessage(SlackCommunicationHistory.Message root, ContactItem channel, MessageType defaultMessageType, bool loadThreadReplies, CancellationToken cancellationToken)
    {
        var message = await GetRepositoryMessage(root, channel, defaultMessageType, cancellationToken).ConfigureAwait(false);
        if (message != null)
        {
            if (loadThreadReplies && message.MessageType.HasFlag(MessageType.ThreadReply))
            {
                await UpdateThread(channel, message.Thread, cancellationToken).ConfigureAwait(false);
            }
        }

        return message;
    }

    /// <summary>
    /// A deleted message is flagged Deleted, not removed. If it belongs to a thread, the root's
    /// ReplyCount goes down by one. The root's ThreadInfo record is replaced through a
    /// with-expression so the change goes through the setter.
    /// </summary>
    public void ProcessMessageDelete(SlackMessageEvent evt)
    {
        var item = ChatFolder.ChatMessageItems.FindItemByUniqueId(evt.deleted_ts, false);
        if (item != null)
        {
            item.Flags |= IMFlags.Deleted;

            if (!string.IsNullOrEmpty(item.Thread))
            {
                // decrement replies count
                var threadRoot = ChatFolder.ChatMessageItems.FindItemByUniqueId(item.Thread!, false);
                if (threadRoot != null)
                {
                    if (threadRoot.ThreadInfo != null)
                    {
                        threadRoot.ThreadInfo = threadRoot.ThreadInfo with
                        {
                            ReplyCount = threadRoot.ThreadInfo.ReplyCount - 1
                        };
                    }
                }
            }
        }
    }

    /// <summary>
    /// A stored root gets a new random Subject purely to raise a change for the UI. A missing root
    /// is fetched by its ts and stored through StoreMessages as an archive message.
    /// </summary>
    private async Task UpdateThread(ContactItem channel, string thread, CancellationToken cancellationToken)
    {
        var rootItem = ChatFolder.ChatMessageItems.FindItemByUniqueId(thread!, false);
        if (rootItem != null)
        {
            // flag the root item for updates, so the collection is triggered and the UI updates
            rootItem.Subject = Guid.NewGuid().ToString();
        }
        else
        {
            var history = await ChatClient.GetCommunicationHistoryAsync(channel.DataObject.UniqueId!, thread, thread, true, new PageInfo(null, 1), true, cancellationToken).ConfigureAwait(false);
            await StoreMessages(channel, history.messages, false, cancellationToken).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Text is formatted again and Edited set only when the text or the attachment count differs
    /// between the new and previous versions; two null attachment arrays count as equal. A
    /// tombstone subtype sets Deleted, and any other subtype clears it. BeginUpdate and EndUpdate
    /// group these changes.
    /// </summary>
    public void UpdateMessage(SlackMessageEvent evt)
    {
        var item = ChatFolder.ChatMessageItems.FindItemByUniqueId(evt.ts, false);
        if (item != null)
        {
            item.BeginUpdate();

            if (evt.message.text != evt.previous_message.text || evt.message.attachments?.Length != evt.previous_message.attachments?.Length)
            {
                var message = textFormatter.FormatText(evt.message);
                item.Message = message;
                item.Flags |= IMFlags.Edited;
            }

            if (evt.message.subtype == "tombstone")
            {
                item.Flags |= IMFlags.Deleted;
            }
            else
            {
                item.Flags &= ~IMFlags.Deleted;
            }

            item.EndUpdate();
        }
    }

    /// <summary>
    /// Replaces all attachments of a stored message with freshly composed ones. Messages that
    /// aren't stored are ignored.
    /// </summary>
    public async Task UpdateMessageAttachments(SlackCommunicationHistory.Message message, CancellationToken cancellationToken)
    {
        var messageItem = ChatFolder.ChatMessageItems.FindItemByUniqueId(message.ts.ToString(), false);
        if (messageItem == null)
            return;

        messageItem.BeginUpdate();
        var attachments = await ComposeAttachments(message, cancellationToken).ConfigureAwait(false);

        // ToList takes a snapshot, so the collection isn't changed while it is being enumerated.
        foreach (var previous in messageItem.Attachments.ToList())
        {
            messageItem.Attachments.Remove(previous);
        }

        foreach (var attachment in attachments)
        {
            messageItem.Attachments.Add(attachment);
        }

        messageItem.EndUpdate();
    }

    /// <summary>
    /// The first page uses the cursor "*". Each match is copied into a Message, with thread_ts
    /// parsed from the permalink's thread_ts query value. Reactions are fetched unless no_reactions
    /// is set, and each match is then stored through StoreSearchResult. More pages exist exactly
    /// when the returned cursor is non-empty.
    /// </summary>
    public async Task<ChatPage> SearchMessages(string query, string? nextPageCursor, CancellationToken cancellationToken)
    {
        string cursor = nextPageCursor ?? "*";
        var response = await ChatClient.SearchMessages(query, cursor, 20, cancellationToken).ConfigureAwait(false);

        var search = response.messages.matches;

        List<Task<IIMMessage?>> preload = new();

        foreach (var item in search.OrderBy(m => m.ts.Date))
        {
            Timestamp? threadTimestamp = null;
            if (!string.IsNullOrEmpty(item.permalink))
            {
                var thread_ts = HttpUtility.ParseQueryString(new Uri(item.permalink).Query).Get("thread_ts");
                if (thread_ts != null)
                    threadTimestamp = Timestamp.Parse(thread_ts);
            }

            var messageItem = new SlackCommunicationHistory.Message
            {
                attachments = item.attachments,
                blocks = item.blocks,
                channel = item.channel.id,
                ts = item.ts,
                team = item.team,
                type = item.type,
                text = item.text,
                user = item.user,
                username = item.username,
                thread_ts = threadTimestamp,        // taken from the query parameter of the permalink
                files = item.files,
            };

            // Task.Run lets the reaction request and the storing for each match run concurrently;
            // WhenAll still returns the results in ts order.
            var task = Task.Run(async () =>
            {
                if (!item.no_reactions)
                {
                    var reactions = await ChatClient.GetReactions(item.channel.id, item.ts.ToString(), cancellationToken).ConfigureAwait(false);
                    messageItem.reactions = reactions.message.reactions;
                }

                return await StoreSearchResult(messageItem, cancellationToken).ConfigureAwait(false);
            },
            cancellationToken);

            preload.Add(task);
        }

        return new ChatPage(
            (await Task.WhenAll(preload).ConfigureAwait(false)).OfType<IIMMessage>(),
            response.messages.paging.next_cursor,
            latestMessage: null,
            oldestMessage: null,
            hasMorePages: !string.IsNullOrEmpty(response.messages.paging.next_cursor)
            );
    }

    /// <summary>
    /// The record comes from mention.message or the nested item.message, and its channel from the
    /// mention when the record has none. With has_more, the next cursor is the string minimum of
    /// the ts values on this page. The result is ordered by time.
    /// </summary>
    public async Task<ChatPage> GetMentions(string? nextPageCursor, CancellationToken cancellationToken)
    {
        var mentions = await ChatClient.GetMentions(20, nextPageCursor, cancellationToken).ConfigureAwait(false);

        List<IIMMessage> messages = new();

        foreach (var mention in mentions.mentions)
        {
            var item = mention.message ?? mention.item?.message!;
            if (item.channel == null)
                item.channel = mention.channel ?? mention.item?.channel;

            var message = await StoreSearchResult(item, cancellationToken).ConfigureAwait(false);
            if (message != null)
                messages.Add(message);
        }

        nextPageCursor = mentions.has_more ? mentions.mentions.Min(m => m.message?.ts.ToString() ?? m.item?.message?.ts.ToString()) : null;

        return new ChatPage(messages.OrderBy(m => m.Time), nextPageCursor, mentions.has_more, null, null);
    }

    /// <summary>
    /// Starred files become composed messages in their first listed channel, with HasAttachments,
    /// IsStarred and Read set, the SearchResult type and the file's created ts as unique id; files
    /// without a known channel are skipped. Starred messages get is_starred set, so
    /// GetRepositoryMessage adds IsStarred, and are then stored through StoreSearchResult.
    /// </summary>
    public async Task<ChatPage> GetStars(string? nextPageCursor, CancellationToken cancellationToken)
    {
        var stars = await ChatClient.GetStars(20, nextPageCursor, cancellationToken).ConfigureAwait(false);

        List<IIMMessage> messages = new();

        foreach (var star in stars.items)
        {
            if (star.type == "file")
            {
                var file = star.file!;
                if (file.channels?.Length > 0)
                {
                    // compose a message with the attachment and add it to the repository like any other message
                    var channel = ContactsFolder.ContactItems.FindItemByUniqueId(file.channels.First());
                    if (channel != null)
                    {
                        var attachment = await ComposeAttachment(file, cancellationToken).ConfigureAwait(false);
                        var sender = ContactsFolder.ContactItems.FindItemByUniqueId(file.user);

                        var message = new IMMessageComposer(channel.DataObject.Oid, sender, channel, IMType.Slack, sender.GetContactIM().Uin,
                            IMFlags.HasAttachments | IMFlags.IsStarred | IMFlags.Read,
                            file.created.Date, string.Empty, string.Empty, string.Empty,
                            MessageType.SearchResult, file.created.ToString(), null,
                            new[] { attachment }, null);

                        var composedFile = StoreStarredFile(message);

                        messages.Add(composedFile);
                    }
                }
            }
            else if (star.type == "message")
            {
                var message = star.message!;
                if (message.channel == null)
                    message.channel = star.channel;

                message.is_starred = true;
                var starredMessage = await StoreSearchResult(message, cancellationToken).ConfigureAwait(false);
                if (starredMessage != null)
                    messages.Add(starredMessage);
            }
        }

        // More pages exist exactly when the server returned a non-empty cursor.
        nextPageCursor = stars.response_metadata?.next_cursor;
        return new ChatPage(messages.OrderBy(m => m.Time), nextPageCursor, !string.IsNullOrEmpty(nextPageCursor), null, null);
    }

    /// <summary>
    /// An already stored message is returned unchanged. For a thread root the full record is
    /// fetched from the server and replaces the item, with its channel set again. The item is
    /// composed as SearchResult|Archive without loading thread replies and added through a new
    /// IMHistory.
    /// </summary>
    private async Task<IIMMessage?> StoreSearchResult(SlackCommunicationHistory.Message item, CancellationToken cancellationToken)
    {
        var existing = ChatFolder.ChatMessageItems.FindItemByUniqueId(item.ts.ToString(), false);
        if (existing != null)
            return existing;

        if (item.thread_ts != null && item.thread_ts == item.ts)
        {
            // get the complete thread root message
            var channel = item.channel!;
            var msg = await GetMessageInfo(channel, item.thread_ts.Value.ToString()!, cancellationToken).ConfigureAwait(false);
            if (msg != null)
            {
                msg.channel = channel;  // Make sure we have the channel
                item = msg;
            }
        }

        var message = await ProcessNewMessage(item, MessageType.SearchResult | MessageType.Archive, false, cancellationToken).ConfigureAwait(false);
        if (message != null)
        {
            var history = new IMHistory(Account);
            return history.AddIMMessage(message);
        }
        return null;
    }

    /// <summary>
    /// Adds a composed starred file message to the chat history, unless a message with the same id is already stored.
    /// </summary>
    private IIMMessage? StoreStarredFile(IIMMessage message)
    {
        var item = ChatFolder.ChatMessageItems.FindItemByUniqueId(message.UniqueId, false);
        if (item != null)
            return item;

        var history = new IMHistory(Account);
        return history.AddIMMessage(message);
    }

    /// <summary>
    /// Fetches a single record by using its ts as both bounds with a page size of 1; the result is
    /// null when nothing comes back.
    /// </summary>
    private async Task<SlackCommunicationHistory.Message?> GetMessageInfo(string channelId, string ts, CancellationToken cancellationToken)
    {
        return (await ChatClient.GetCommunicationHistoryAsync(channelId, ts, ts, false, new PageInfo(null, 1), true, cancellationToken)).messages.FirstOrDefault();
    }

    /// <summary>
    /// thread_subscribed maps to All and any other event type to Default. A root without ThreadInfo
    /// gets a new one with its own Oid as ParentId and zero counts. Runs synchronously.
    /// </summary>
    internal Task UpdateThreadSubscriptions(ThreadSubscriptionEvent evt, CancellationToken cancellationToken)
    {
        // update thread item
        var subscription = evt.type == "thread_subscribed" ? ChatNotificationsType.All : ChatNotificationsType.Default;
        var threadRoot = ChatFolder.ChatMessageItems.FindItemByUniqueId(evt.subscription.thread_ts.ToString(), false);
        if (threadRoot != null)
        {
            threadRoot.ThreadInfo = threadRoot.ThreadInfo is { } info ? info with { Subscription = subscription } : new ThreadInfo(0, threadRoot.DataObject.Oid, subscription, 0, 0, [], DateTime.MinValue, DateTime.MinValue, null);
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// For each channel in the map, a positive count is stored as -1 and zero as 0; for example
    /// {"C": 3} becomes -1. A null map or an unknown channel changes nothing.
    /// </summary>
    internal Task UpdateThreadState(UpdateThreadEvent evt, CancellationToken cancellationToken)
    {
        foreach (var ch in evt.unread_count_by_channel ?? new Dictionary<string, int>())
        {
            var item = ContactsFolder.ContactItems.FindItemByUniqueId(ch.Key);
            var imContact = item?.PrimaryIM;
            if (imContact != null)
                item!.UpdatePrimaryIM(imContact.WithUnreadCount(ch.Value > 0 ? -1 : 0));
        }

        return Task.CompletedTask;

    }

    [Conditional("DEBUG")]
    void PrintChanges(SlackCommunicationHistory.Message m1, SlackCommunicationHistory.Message m2)
    {
        foreach (var piProperty in typeof(SlackCommunicationHistory.Message).GetProperties())
        {
            var value1 = piProperty.GetValue(m1);
            var value2 = piProperty.GetValue(m2);

            if (value1 is string || value1 is int || value1 is bool)
            {
                var equal = value1.Equals(value2);
            }
        }
    }

    /// <summary>
    /// Builds the reaction the same way as ParseReactions and adds or removes it by event type.
    /// Other event types, unknown users and messages that aren't stored are ignored.
    /// </summary>
    public Task ProcessReactionChanged(ReactionChange reaction, CancellationToken cancellationToken)
    {
        var item = ChatFolder.ChatMessageItems.FindItemByUniqueId(reaction.item.ts.ToString(), loadFullItem: false);
        if (item != null)
        {
            var user = ContactsFolder.ContactItems.FindItemByUniqueId(reaction.user);
            if (user != null)
            {
                Account.CustomEmoji.TryGetValue(reaction.reaction, out var url);
                var bucket = new ItemReaction(user.DataObject.Oid, reaction.user, reaction.reaction, url);

                if (reaction.type == "reaction_added")
                {
                    item.Reactions.Add(bucket);
                }
                else if (reaction.type == "reaction_removed")
                {
                    item.Reactions.Remove(bucket);
                }
            }
        }
        return Task.CompletedTask;
    }
}
