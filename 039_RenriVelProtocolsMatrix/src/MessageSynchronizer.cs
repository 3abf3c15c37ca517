/*
 * Turns Matrix room events into the app's chat messages and handles the end-to-end encryption
 * traffic those messages depend on. History requests page through room messages with the client
 * and prefetch sender contacts in batches. They then pass each event to MapEventToMessage, which
 * dispatches on content type to plain, encrypted, reaction or system-message mapping. ParseMessage
 * resolves edits and threads, formats the body, and gathers attachments and cached reactions
 * before building the message. Live sync events enter through ProcessMessageEvent, which updates
 * stored messages for edits, applies redactions and reports only new messages to the account.
 * To-device Olm payloads are decrypted and checked against the sender's signed device keys; the
 * room keys and backup key they carry are what DecryptMessageContent later reads to decrypt room
 * events.
 */
using RenriVel.Attachments;
using RenriVel.Collections;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Protocols.Matrix.Encryption;
using RenriVel.Protocols.Matrix.Models;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.IM;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace RenriVel.Protocols.Matrix
{
    /// <summary>
    /// Bridges the Matrix client and the account's contact and message folders. It shares one
    /// reactions cache with its ReactionProcessor, so reactions recorded during mapping are visible
    /// to ParseMessage, HasReaction and DeleteReaction.
    /// </summary>
    internal class MessageSynchronizer
    {
        /// <summary>
        /// Bundles the arguments that each MapEventToMessage call passes down to the per-type
        /// mappers. History calls default the message type to Archive and live calls use None. The
        /// remove flag decides whether thread replies also drop their reaction cache entry.
        /// </summary>
        private sealed class MessageMappingContext(
            ContactIM im,
            ContactItem channel,
            ContactItem sender,
            bool removeReplyReactionsCache,
            MessageType defaultMessageType)
        {
            public ContactIM Im { get; } = im;
            public ContactItem Channel { get; } = channel;
            public ContactItem Sender { get; } = sender;
            public bool RemoveReplyReactionsCache { get; } = removeReplyReactionsCache;
            public MessageType DefaultMessageType { get; } = defaultMessageType;
        }

        /// <summary>
        /// Holds the result of ResolveMessageParseState: the content to render (edit replacement
        /// already applied), the id the message is stored under, the thread data and the type bits.
        /// </summary>
        private sealed class MessageParseState(
            MessageContent content,
            string? eventId,
            string threadId,
            RenriVel.IM.ThreadInfo? threadInfo,
            MessageType messageType,
            IMFlags flags)
        {
            public MessageContent Content { get; } = content;
            public string? EventId { get; } = eventId;
            public string ThreadId { get; } = threadId;
            public RenriVel.IM.ThreadInfo? ThreadInfo { get; } = threadInfo;
            public MessageType MessageType { get; } = messageType;
            /// <summary>
            /// Settable, unlike the other members, because ParseMessage adds the direction,
            /// attachment, deleted and HTML bits after resolution.
            /// </summary>
            public IMFlags Flags { get; set; } = flags;
        }

        private readonly MatrixAccount account;
        private readonly ContactSynchronizer contactSynchronizer;
        private readonly KeysStorage keysStorage;
        /// <summary>
        /// Shared with ReactionProcessor and keyed by event id. Entries are read when a message is
        /// built and removed once its reactions are attached.
        /// </summary>
        private readonly ReactionsCache reactions;
        private readonly MessageBodyFormatter bodyFormatter;
        private readonly OlmSessionFactory olmSessionFactory;
        private readonly ThreadMessageUpdater threadMessageUpdater;
        private readonly ReactionProcessor reactionProcessor;
        private readonly SystemMessageMapper systemMessageMapper;
        
        /// <summary>
        /// Every server call in this class goes through the account's client, so the account must
        /// be connected before any method here is used.
        /// </summary>
        public MatrixClient ChatClient => account.ChatClient;

        /// <summary>
        /// Helpers are built from the same account. keysStorage is also handed to
        /// OlmSessionFactory, so Olm sessions and one-time keys live in the same store that
        /// HandleEncryptedMessage and ValidateDecryptedOlmPayload read.
        /// </summary>
        public MessageSynchronizer(MatrixAccount account, ContactSynchronizer contactSynchronizer, 
            KeysStorage keysStorage, ReactionsCache reactionsCache)
        {
            this.account = account;
            this.contactSynchronizer = contactSynchronizer;
            this.keysStorage = keysStorage;
            this.reactions = reactionsCache;
            // One formatter serves both inbound conversion (FormatBodyContent) and outbound
            // conversion (ToMatrixHtml). It is bound to the local user's id.
            this.bodyFormatter = new MessageBodyFormatter(account.UserUin, true);
            this.olmSessionFactory = new OlmSessionFactory(account.MatrixConfiguration, keysStorage);
            this.threadMessageUpdater = new ThreadMessageUpdater(account);
            this.reactionProcessor = new ReactionProcessor(account, reactionsCache);
            this.systemMessageMapper = new SystemMessageMapper(account);
        }

        /// <summary>
        /// Walks room history with a persisted cursor and returns only top-level messages and
        /// thread roots, sorted by time. It keeps requesting 30-event pages until at least 30 such
        /// messages are collected or the server reports no further page. A page of 12 top-level
        /// messages and 18 replies therefore triggers another request.
        /// </summary>
        public async Task<List<IIMMessage>> GetArchivedMessages(ContactIM im, ContactItem channel, string requestId, CancellationToken cancellationToken)
        {
            List<IIMMessage> messages = [];
            // The stored value "0" means no cursor, so the first request starts from the newest
            // events.
            string? cursor = im.LastMessage != "0" ? im.LastMessage : null;
            do
            {
                int repliesCount = 0;
                var response = await ChatClient.GetRoomMessages(
                    im.Uin,
                    cursor,
                    null,
                    30,
                    false,
                    cancellationToken);
                // Contacts are fetched or created before mapping so the sender lookups inside
                // MapEventToMessage find them already present.
                await UpdateUserAvatars(response.Chunk.Select(m => m.Sender).Distinct(), cancellationToken).ConfigureAwait(false);
                foreach (var messageEvent in response.Chunk)
                {
                    // Edit events are skipped here. Their new text reaches the original message
                    // through its unsigned m.relations aggregate in ResolveMessageParseState.
                    if (messageEvent.MatrixContent is MessageContent { RelatesTo.RelType: "m.replace" })
                    {
                        // Edit event
                        continue;
                    }
                    var message = await MapEventToMessage(messageEvent, im, channel, false, cancellationToken).ConfigureAwait(false);
                    if (message != null)
                    {
                        // Thread roots have Thread equal to their own id (ResolveMessageParseState
                        // sets it so); replies carry their root's id and are left to the thread
                        // view.
                        if (message.Thread.IsNullOrEmpty() || message.Thread == message.UniqueId)
                        {
                            messages.Add(message);
                        }
                        else
                        {
                            repliesCount++;
                        }
                    }
                }
                // A null End means history is exhausted. Storing "0" ends the loop, and because
                // "0" maps to no cursor, the next call starts again from the newest events.
                cursor = response.End ?? "0";
                // The cursor is saved after every page, so pages already read stay consumed even
                // if a later request throws or is cancelled.
                channel.UpdatePrimaryIM(im.WithLastMessage(cursor));
            } while (messages.Count < 30 && cursor != "0");
            // Order messages by time
            messages.Sort((a, b) => a.Time.CompareTo(b.Time));
            return messages;
        }

        /// <summary>
        /// Serves a chat view anchored on one message. The first call loads the surrounding context
        /// and fills the cursors in the shared context object. Later calls page older or later from
        /// those cursors and widen the oldest and latest boundaries kept in the context.
        /// </summary>
        public async Task<ChatPage> GetMessageContext(
            ContactItem channel,
            ContactIM im,
            ChatMessagesContext context,
            MessagesDirection direction,
            int? pageSize,
            CancellationToken cancellationToken)
        {
            List<IIMMessage> messages = [];
            // Local helper that maps events into the shared list, keeping top-level messages and
            // thread roots and discarding thread replies.
            async Task FillMessages(IEnumerable<MessageEvent> events)
            {
                foreach (var messageEvent in events)
                {
                    var message = await MapEventToMessage(messageEvent, im, channel, false, cancellationToken).ConfigureAwait(false);
                    if (message != null)
                    {
                        if (message.Thread.IsNullOrEmpty() || message.Thread == message.UniqueId)
                        {
                            messages.Add(message);
                        }
                    }
                }
            }
            // The initial load reverses events_before (the Matrix context endpoint returns them
            // newest first), then appends the anchor event and events_after, so mapping runs in
            // chronological order.
            if (context.IsInitial)
            {
                // Fetch messages around the initial message ID
                var response = await ChatClient.GetMessageContext(im.Uin, context.MessageId, pageSize ?? 20, cancellationToken).ConfigureAwait(false);
                // Combine events before, event, and events after
                var events = response.EventsBefore.Reverse().Concat(new[] { response.Event }).Concat(response.EventsAfter).ToList();
                // Batch fetch avatars for all users
                await UpdateUserAvatars(events.Select(m => m.Sender).Distinct(), cancellationToken).ConfigureAwait(false);
                await FillMessages(events).ConfigureAwait(false);

                // Start and End are the server's pagination tokens in each direction. A null token
                // means there is nothing further that way.
                context.NextCursor = response.End;
                context.PrevCursor = response.Start;
                context.HasLatterMessages = response.End != null;
                context.HasOlderMessages = response.Start != null;
                // Clearing the flag makes the next call page from the cursors instead of reloading
                // the context.
                context.IsInitial = false;
                // MinBy and MaxBy yield null when every event was filtered out or unmapped.
                context.OldestMessage = messages.MinBy(m => m.Time);
                context.LatestMessage = messages.MaxBy(m => m.Time);
            }
            else
            {
                // to stays null, so each page is bounded only by the page size.
                string? from = null;
                string? to = null;
                bool forword = false;
                // Older pages backward from PrevCursor and Latter pages forward from NextCursor;
                // the bool is the forward flag passed to the client.
                if (direction == MessagesDirection.Older)
                {
                    from = context.PrevCursor;
                    forword = false;
                }
                else if (direction == MessagesDirection.Latter)
                {
                    from = context.NextCursor;
                    forword = true;
                }
                else
                {
                    // Any direction other than Older or Latter is rejected before a request is
                    // made.
                    throw new NotSupportedException($"Invalid direction {direction}");
                }
                // Fetch messages
                var response = await ChatClient.GetRoomMessages(im.Uin, from, to, pageSize ?? 20, forword, cancellationToken).ConfigureAwait(false);
                // Batch fetch avatars for all users
                await UpdateUserAvatars(response.Chunk.Select(m => m.Sender).Distinct(), cancellationToken).ConfigureAwait(false);
                await FillMessages(response.Chunk).ConfigureAwait(false);

                // In both directions, NextCursor and HasLatterMessages are taken from this
                // response's End.
                context.NextCursor = response.End;
                context.HasLatterMessages = response.End != null;
                if (direction == MessagesDirection.Older)
                {
                    // The ?? keeps the previous boundary when a page produced no top-level
                    // messages.
                    context.OldestMessage = messages.MinBy(m => m.Time) ?? context.OldestMessage;
                }
                else if (direction == MessagesDirection.Latter)
                {
                    context.LatestMessage = messages.MaxBy(m => m.Time) ?? context.LatestMessage;
                }
            }
            // Order messages by time
            messages.Sort(Comparer<IIMMessage>.Create((a, b) => a.Time.CompareTo(b.Time)));
            // The returned page reports the oldest and newest of this page only, not the context's
            // accumulated boundaries, and has no page cursor of its own.
            var oldest = messages.MinBy(m => m.Time);
            var latest = messages.MaxBy(m => m.Time);
            return new ChatPage(messages, null, context.HasLatterMessages, oldest, latest);
        }

        /// <summary>
        /// Runs the per-user fetches in groups of five concurrent calls; 12 ids run as 5, 5 and 2.
        /// Null or empty ids are skipped, and callers pass distinct ids.
        /// </summary>
        private async Task UpdateUserAvatars(IEnumerable<string> userIds, CancellationToken cancellationToken)
        {
            // Process in batches of 5 concurrent requests
            foreach (var batch in userIds.Chunk(5))
            {
                var tasks = new List<Task>();
                foreach (var userId in batch)
                {
                    if (!userId.IsNullOrEmpty())
                    {
                        tasks.Add(UpdateUserAvatar(userId, cancellationToken));
                    }
                }
                // Each group finishes before the next starts. UpdateUserAvatar swallows its own
                // exceptions, so WhenAll does not throw for a failed user.
                await Task.WhenAll(tasks).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Creates a contact from the server profile when the user is unknown, falling back to the
        /// user id as display name. For a known contact with no avatar bytes but a recorded avatar
        /// hash, it refetches the profile avatar.
        /// </summary>
        private async Task UpdateUserAvatar(string userId, CancellationToken cancellationToken)
        {
            try
            {
                var existingContact = account.ContactsFolder.ContactItems.FindItemByUniqueId(userId);
                if (existingContact == null)
                {
                    var userResponse = await ChatClient.GetUserProfile(userId, cancellationToken).ConfigureAwait(false);
                    var newContact = await contactSynchronizer.CreateContact(
                        userId,
                        userResponse.DisplayName ?? userId,
                        userResponse.AvatarUrl,
                        cancellationToken).ConfigureAwait(false);
                }
                else if (existingContact.Avatar == null)
                {
                    // Known contacts with no avatar hash are left untouched, so users without an
                    // avatar are not queried on every page.
                    if (existingContact.AvatarHash?.Length > 0)
                    {
                        var userResponse = await ChatClient.GetUserProfile(userId, cancellationToken).ConfigureAwait(false);
                        await contactSynchronizer.UpdateUserAvatar(existingContact, userResponse.AvatarUrl, cancellationToken).ConfigureAwait(false);
                        var newContact = await contactSynchronizer.CreateContact(
                        userId,
                        userResponse.DisplayName ?? userId,
                        userResponse.AvatarUrl,
                        cancellationToken).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception)
            {
                // Ignore avatar fetch failures in batch mode
            }
        }

        /// <summary>
        /// Loads one page of replies for a thread. Returns an empty page when the channel has no
        /// primary IM. Each reply is mapped with the remove flag set, so its reaction cache entry
        /// is dropped too. The server's next_batch token is both the cursor and the more-pages
        /// signal.
        /// </summary>
        public async Task<ChatPage> GetThreadHistoryAsync(
           ContactItem channel,
           string? thread,
           string? cursor,
           CancellationToken ct)
        {
            if (channel?.PrimaryIM == null) { return new ChatPage(); }
            // The thread id is passed on with the null-forgiving operator, so callers must supply
            // one.
            var resp = await ChatClient.GetThreadReplies(channel.PrimaryIM.Uin, thread!, cursor, ct);

            var messages = new List<IIMMessage>();
            foreach (var ev in resp.Chunk)
            {
                var msg = await MapEventToMessage(ev, channel.PrimaryIM, channel, true, ct).ConfigureAwait(false);
                if (msg is not null) messages.Add(msg);
            }

            // The page carries only the cursor and the sorted messages; no oldest or latest
            // message is reported.
            bool hasMore = resp.NextBatch != null;
            IIMMessage? oldest = null;
            IIMMessage? latest = null;
            messages.Sort((m1, m2) => m1.Time.CompareTo(m2.Time));
            return new ChatPage(
                messages: messages,
                nextPageCursor: resp.NextBatch,
                hasMorePages: hasMore,
                oldestMessage: oldest,
                latestMessage: latest);
        }

        /// <summary>
        /// Entry point for live room events. Events for rooms not in the contacts folder, or whose
        /// channel has no primary IM, are ignored. Unlike history mapping, an event whose sender
        /// cannot be resolved is dropped rather than attributed to the channel. Only newly created
        /// messages are raised through OnMessageReceived.
        /// </summary>
        public async Task ProcessMessageEvent(MessageEvent messageEvent, string roomId, CancellationToken cancellationToken)
        {
            var channel = account.ContactsFolder.ContactItems.FindItemByUniqueId(roomId);
            if (channel?.PrimaryIM == null)
            {
                return;
            }
            
            var sender = await contactSynchronizer.GetOrSyncContact(messageEvent.Sender!, cancellationToken).ConfigureAwait(false);
            if (sender == null) { return; }

            var message = await ProcessIncomingEvent(messageEvent, channel, sender, cancellationToken).ConfigureAwait(false);
            if (message != null)
            {
                account.OnMessageReceived(message);
            }
        }

        /// <summary>
        /// Dispatches live events. Plain content may update a stored message, reactions and
        /// redactions change state and return null, and every other type (encrypted, membership,
        /// topic, etc.) goes through the shared mapper with type None before thread tracking.
        /// </summary>
        private async Task<IIMMessage?> ProcessIncomingEvent(MessageEvent messageEvent, ContactItem channel, ContactItem sender, CancellationToken cancellationToken)
        {
            return messageEvent.MatrixContent switch
            {
                MessageContent messageContent => await ProcessMessageContent(messageEvent, channel, sender, messageContent, cancellationToken).ConfigureAwait(false),
                MessageReactionContent reactionContent => ProcessReactionEvent(messageEvent, sender, reactionContent),
                RedactionMessageContent redactionContent => ProcessRedactionEvent(redactionContent),
                _ => TrackThreadReply(await MapEventToMessage(messageEvent, channel.PrimaryIM!, channel, sender, false, cancellationToken, MessageType.None).ConfigureAwait(false))
            };
        }

        /// <summary>
        /// Returns null so the reaction is not reported as a new message.
        /// </summary>
        private IIMMessage? ProcessReactionEvent(
            MessageEvent messageEvent,
            ContactItem sender,
            MessageReactionContent reactionContent)
        {
            reactionProcessor.ProcessMessageReaction(messageEvent, sender, reactionContent);
            return null;
        }

        /// <summary>
        /// Returns null so the redaction is not reported as a new message.
        /// </summary>
        private IIMMessage? ProcessRedactionEvent(RedactionMessageContent redactionContent)
        {
            ProcessMessageRedaction(redactionContent);
            return null;
        }

        /// <summary>
        /// A redacted id is first matched against cached reactions, then against stored messages. A
        /// message is flagged Deleted and kept in the folder, and a thread reply also lowers its
        /// root's reply count. Ids matching neither are ignored.
        /// </summary>
        private void ProcessMessageRedaction(RedactionMessageContent redactionContent)
        {
            var reactionData = this.reactions.GetReactionByEventId(redactionContent.Redacts!);
            if (reactionData.HasValue)
            {
                reactionProcessor.RemoveReaction(redactionContent, reactionData.Value);
                return;
            }

            var message = account.ChatMessagesFolder.ChatMessageItems.FindItemByUniqueId(redactionContent.Redacts!);
            if (message != null)
            {
                message.Flags |= IMFlags.Deleted;
                if (message.MessageType.HasFlag(MessageType.ThreadReply))
                {
                    threadMessageUpdater.DecrementReplyCount(message.Thread);
                }
            }
        }

        /// <summary>
        /// A re-delivered event id or an m.replace pointing at a stored message updates that
        /// message and returns null. If the edit target is not stored, the edit is parsed as a new
        /// message. ResolveMessageParseState then gives it the target's id and the Edited flag, so
        /// it appears under the original's id.
        /// </summary>
        private async Task<IIMMessage?> ProcessMessageContent(MessageEvent messageEvent, ContactItem channel,
            ContactItem sender, MessageContent messageContent, CancellationToken cancellationToken)
        {
            IIMMessage? resultMessage = null;
            var existingMessage = messageEvent.EventId.IsNullOrEmpty() ? null : account.ChatMessagesFolder.ChatMessageItems.FindItemByUniqueId(messageEvent.EventId!);
            // Only an m.replace with a non-empty target id counts as an edit. The target lookup
            // then replaces the lookup by the edit's own id.
            var replaceRelation = messageContent.RelatesTo?.RelType == "m.replace" && !messageContent.RelatesTo.EventId.IsNullOrEmpty() ? messageContent.RelatesTo : null;
            if (replaceRelation != null)
            {
                existingMessage = account.ChatMessagesFolder.ChatMessageItems.FindItemByUniqueId(replaceRelation.EventId!);
            }

            if (existingMessage != null)
            {
                await UpdateMessage(messageContent, messageEvent, existingMessage, cancellationToken).ConfigureAwait(false);
            }
            else
            {
                var message = await ParseMessage(messageContent, messageEvent, channel, sender, default).ConfigureAwait(false);
                resultMessage = TrackThreadReply(message);
            }

            return resultMessage;
        }

        /// <summary>
        /// When the sender cannot be synced, the channel contact stands in as sender, so system
        /// events from unknown users still map to messages.
        /// </summary>
        private async Task<IIMMessage?> MapEventToMessage(MessageEvent messageEvent, 
            ContactIM im, ContactItem channel, bool removeReplyReactionsCache, CancellationToken cancellationToken,
            MessageType defaultMessageType = MessageType.Archive)
        {
            var sender = await contactSynchronizer.GetOrSyncContact(messageEvent.Sender!, cancellationToken).ConfigureAwait(false);
            if (sender == null) { sender = channel; }
            
            return await MapEventToMessage(
                messageEvent,
                new MessageMappingContext(im, channel, sender, removeReplyReactionsCache, defaultMessageType),
                cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Overload for callers that have already resolved the sender.
        /// </summary>
        private async Task<IIMMessage?> MapEventToMessage(MessageEvent messageEvent,
            ContactIM im, ContactItem channel, ContactItem sender, bool removeReplyReactionsCache, CancellationToken cancellationToken,
            MessageType defaultMessageType = MessageType.Archive)
        {
            return await MapEventToMessage(
                messageEvent,
                new MessageMappingContext(im, channel, sender, removeReplyReactionsCache, defaultMessageType),
                cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Picks a mapper by content type. Reactions feed the cache and yield null, and any content
        /// type not listed falls through to null.
        /// </summary>
        private async Task<IIMMessage?> MapEventToMessage(
            MessageEvent messageEvent,
            MessageMappingContext context,
            CancellationToken cancellationToken)
        {
            IIMMessage? message = null;
            message = messageEvent.MatrixContent switch
            {
                MessageContent messageContent => await MapMessageContent(
                    messageEvent,
                    context,
                    messageContent,
                    cancellationToken).ConfigureAwait(false),
                EncryptedMessageContent encryptedContent => await MapEncryptedMessage(
                    encryptedContent,
                            messageEvent,
                            context.Channel,
                            context.Im,
                            context.Sender,
                            cancellationToken).ConfigureAwait(false),
                MessageReactionContent reactionContent => MapReactionContent(
                    messageEvent,
                            context.Sender,
                            reactionContent),
                RoomMemberContent memberContent => systemMessageMapper.MapRoomMemberMessage(
                    memberContent,
                            messageEvent,
                            context.Channel,
                            context.Im,
                            context.Sender),
                RoomTopicMessageContent topicContent => systemMessageMapper.MapTopicMessage(
                    topicContent,
                            messageEvent,
                            context.Channel,
                            context.Im,
                            context.Sender),
                CanonicalAliasMessageContent aliasContent => systemMessageMapper.MapAliasMessage(
                    aliasContent,
                            messageEvent,
                            context.Channel,
                            context.Im,
                            context.Sender),
                RoomCreateMessageContent createContent => systemMessageMapper.MapRoomCreateMessage(
                    createContent,
                            messageEvent,
                            context.Channel,
                            context.Im,
                            context.Sender),
                RoomNameMessageContent nameContent => systemMessageMapper.MapRoomNameMessage(
                    nameContent,
                            messageEvent,
                            context.Channel,
                            context.Im,
                            context.Sender),
                _ => message
            };
            return message;
        }

        /// <summary>
        /// Parses the event, then drops its cached reactions. The drop happens after ParseMessage
        /// has attached them to the message. Thread replies keep their entry unless the caller
        /// asked for removal, so GetThreadHistoryAsync can still attach them later.
        /// </summary>
        private async Task<IIMMessage?> MapMessageContent(
            MessageEvent messageEvent,
            MessageMappingContext context,
            MessageContent messageContent,
            CancellationToken cancellationToken)
        {
            // A reply needs both a target event id and the m.thread relation type.
            var isThreadReply = messageContent.RelatesTo?.EventId != null && messageContent.RelatesTo?.RelType == "m.thread";
            var message = await ParseMessage(messageContent,
                messageEvent,
                context.Channel,
                context.Sender,
                cancellationToken,
                context.DefaultMessageType,
                IMFlags.None).ConfigureAwait(false);

            if (!isThreadReply || context.RemoveReplyReactionsCache)
            {
                // Events without an id use an empty-string key here.
                this.reactions.Remove(messageEvent.EventId ?? string.Empty);
            }

            return message;
        }

        /// <summary>
        /// Reactions seen in history are registered through the processor so later messages can
        /// show them. Events without an id are skipped.
        /// </summary>
        private IIMMessage? MapReactionContent(
            MessageEvent messageEvent,
            ContactItem sender,
            MessageReactionContent reactionContent)
        {
            if (messageEvent.EventId != null)
            {
                reactionProcessor.HandleReactionContent(reactionContent, messageEvent.EventId, sender);
            }
            return null;
        }

        /// <summary>
        /// Only ThreadReply messages update their root's thread summary. The message is returned
        /// unchanged so callers can wrap a mapping call.
        /// </summary>
        private IIMMessage? TrackThreadReply(IIMMessage? message)
        {
            if (message != null && message.MessageType.HasFlag(MessageType.ThreadReply))
            {
                threadMessageUpdater.UpdateThreadMessage(message);
            }
            return message;
        }

        /// <summary>
        /// Order matters: edit and thread resolution first, then formatting of the resolved
        /// content, then the flag bits that depend on the sender, attachments, redaction and HTML
        /// output. The channel must have a primary IM. matrixThreadInfo is supplied only by the
        /// encrypted path.
        /// </summary>
        private async Task<IIMMessage?> ParseMessage(MessageContent content, MessageEvent messageEvent,
            ContactItem channel, ContactItem sender, CancellationToken cancellationToken, MessageType messageType = MessageType.None, IMFlags flags = IMFlags.None,
            ThreadInfo? matrixThreadInfo = null)
        {
            var im = channel.PrimaryIM!;
            var parseState = ResolveMessageParseState(content, messageEvent, messageType, flags, matrixThreadInfo);
            var formattedText = await FormatMessageBody(im.Uin, parseState.Content, cancellationToken).ConfigureAwait(false);
            // A message is Outgoing when the sender's primary IM id equals the account's user id,
            // and Incoming otherwise, including when the sender has no primary IM.
            parseState.Flags |= sender.PrimaryIM?.Uin == account.UserUin ? IMFlags.Outgoing : IMFlags.Incoming;
            // Reactions are looked up by the resolved id, so an edit parsed as new shows the
            // original event's reactions.
            var reactions = this.reactions.GetMessageReactions(parseState.EventId ?? string.Empty);
            var attachments = await GetAttachmentsAsync(parseState.Content, cancellationToken).ConfigureAwait(false);
            if (attachments.Count > 0)
            {
                parseState.Flags |= IMFlags.HasAttachment;
            }
            // History events redacted after sending arrive with redacted_because. The Deleted flag
            // is set only when that redaction targets this same resolved id.
            if (messageEvent.RedactedBecause?.Type == "m.room.redaction" &&
                messageEvent.RedactedBecause.Redacts == parseState.EventId)
            {
                parseState.Flags |= IMFlags.Deleted;
            }
            if (formattedText.IsHtml)
            {
                parseState.Flags |= IMFlags.HtmlText;
            }
            return CreateMessage(im, sender, channel, messageEvent, parseState, formattedText, attachments, reactions);
        }

        /// <summary>
        /// Classifies the event. An m.replace relation switches the id to the edit target and marks
        /// it Edited. An m.thread relation makes a ThreadReply in that thread. Thread data from the
        /// caller or from unsigned m.relations makes a Thread root keyed by its own id. Anything
        /// else is PlainText.
        /// </summary>
        private MessageParseState ResolveMessageParseState(
            MessageContent content,
            MessageEvent messageEvent,
            MessageType messageType,
            IMFlags flags,
            ThreadInfo? matrixThreadInfo)
        {
            var resolvedContent = content;
            var eventId = messageEvent.EventId;
            var threadId = string.Empty;
            Relations? relations = null;
            RenriVel.IM.ThreadInfo? threadInfo = null;

            // For an edit, the stored id becomes the target's id, so the edit and the original are
            // the same message.
            if (resolvedContent.RelatesTo?.RelType == "m.replace")
            {
                eventId = resolvedContent.RelatesTo.EventId;
                flags |= IMFlags.Edited;
            }

            if (resolvedContent.RelatesTo?.EventId != null &&
                resolvedContent.RelatesTo.RelType == "m.thread")
            {
                messageType |= MessageType.ThreadReply;
                threadId = resolvedContent.RelatesTo.EventId;
            }
            else if ((matrixThreadInfo != null ||
                      messageEvent.Unsigned?.ExtraData?.TryDeserializeValue("m.relations", MatrixJsonSourceGenerationContext.Default.Relations, out relations) == true) &&
                     (matrixThreadInfo ?? relations?.ThreadInfo) is { } unsignedThreadInfo)
            {
                threadInfo = CreateThreadInfo(unsignedThreadInfo);
                threadId = messageEvent.EventId ?? string.Empty;
                messageType |= MessageType.Thread;
            }
            else
            {
                messageType |= MessageType.PlainText;
            }

            // An aggregated edit in unsigned m.relations supplies the latest text. If the
            // original's content is "a" and its m.replace new_content is "b", the message renders
            // "b" and is flagged Edited. An encrypted edit cannot be read here, so only the flag
            // is set.
            var replacementContent = (relations?.MessageReplace?.MatrixContent as MessageContent)?.NewContent;
            if (replacementContent != null)
            {
                resolvedContent = replacementContent;
                flags |= IMFlags.Edited;
            }
            else if (relations?.MessageReplace?.MatrixContent is EncryptedMessageContent { RelatesTo.RelType: "m.replace" })
            {
                flags |= IMFlags.Edited;
            }

            return new MessageParseState(resolvedContent, eventId, threadId, threadInfo, messageType, flags);
        }

        /// <summary>
        /// Maps the server thread summary. Notifications become All when the current user took
        /// part, and the latest-reply time comes from the latest event when present. Only the reply
        /// count is carried over; the other counters start at zero.
        /// </summary>
        private static RenriVel.IM.ThreadInfo CreateThreadInfo(ThreadInfo matrixThreadInfo)
        {
            var notifications = matrixThreadInfo.CurrentUserParticipated ? ChatNotificationsType.All : ChatNotificationsType.Default;
            var latestTime = matrixThreadInfo.LatestEvent != null
                ? matrixThreadInfo.LatestEvent.OriginServerTs.ToDateTimeUtc()
                : default(DateTime).ToUniversalTime();
            return new RenriVel.IM.ThreadInfo(0, 0, notifications, matrixThreadInfo.Count, 0, Array.Empty<string>(), latestTime, default, null);
        }

        /// <summary>
        /// A Matrix event carries at most one file, so the list holds zero or one item.
        /// </summary>
        private async Task<List<IAttachment>> GetAttachmentsAsync(MessageContent content, CancellationToken cancellationToken)
        {
            var attachments = new List<IAttachment>();
            var attachment = await GetAttachment(content, cancellationToken).ConfigureAwait(false);
            if (attachment != null)
            {
                attachments.Add(attachment);
            }

            return attachments;
        }

        /// <summary>
        /// The message time is origin_server_ts in UTC. The sender's primary IM id is required and
        /// becomes the message's sender id.
        /// </summary>
        private static IIMMessage CreateMessage(
            ContactIM im,
            ContactItem sender,
            ContactItem channel,
            MessageEvent messageEvent,
            MessageParseState parseState,
            (string Content, bool IsHtml) formattedText,
            List<IAttachment> attachments,
            ICollection<ItemReaction> reactions)
        {
            return new IMMessageComposer(
                im.ContactOid,
                sender,
                channel,
                Contact.IMType.Matrix,
                sender.PrimaryIM!.Uin,
                parseState.Flags,
                messageEvent.OriginServerTs.ToDateTimeUtc(),
                parseState.ThreadId,
                string.Empty,
                formattedText.Content,
                parseState.MessageType,
                parseState.EventId,
                parseState.ThreadInfo,
                attachments,
                reactions);
        }

        /// <summary>
        /// Returns null for events without attachment info. An encrypted thumbnail is downloaded
        /// and AES-CTR decrypted into the preview. An encrypted file without a thumbnail is only
        /// renamed. A plain thumbnail URL is streamed as the preview. Anything else becomes a plain
        /// web reference.
        /// </summary>
        private async Task<IAttachment?> GetAttachment(MessageContent content, CancellationToken cancellationToken)
        {
            if (content.AttachmentInfo == null)
            {
                return null;
            }

            var fileName = content.Body ?? string.Empty;
            // The plain url wins over the encrypted file's url; with neither, the reference has an
            // empty url.
            var url = content.Url ?? content.File?.Url ?? "";
            var mimeType = content.AttachmentInfo.MimeType ?? "application/octet-stream";
            
            if (content.AttachmentInfo.ThumbnailFile != null)
            {
                var thumbnailUrl = content.AttachmentInfo.ThumbnailFile.Url;
                var thumbnailStream = thumbnailUrl.IsNullOrEmpty() ? Stream.Null : await ChatClient.GetStream(thumbnailUrl!, cancellationToken).ConfigureAwait(false);
                // The whole download is read into memory, which needs a stream with a known
                // Length. Stream.Null gives an empty buffer.
                var thumbnailBytes = new byte[thumbnailStream.Length];
                thumbnailStream.ReadExactly(thumbnailBytes, 0, thumbnailBytes.Length);
                var memoryStream = new MemoryStream(AesCtrDecrypt(thumbnailBytes,
                    content.AttachmentInfo.ThumbnailFile.Key.Key,
                    content.AttachmentInfo.ThumbnailFile.Iv));
                thumbnailStream.Seek(0, SeekOrigin.Begin);
                // For encrypted content this name was set by CreateEncryptedMessageContent from
                // the decrypted body.
                fileName = content.AttachmentInfo.ThumbnailFile.Name ?? "unknown";
                return AttachmentComposer.CreateWebReferenceWithPreview(fileName, fileName, url, memoryStream, mimeType);
            }
            else if (content.File != null)
            {
                fileName = content.File!.Name ?? "unknown";
            }
            else if (!content.AttachmentInfo.ThumbnailUrl.IsNullOrEmpty())
            {
                var contentUrl = content.AttachmentInfo.ThumbnailUrl!;
                var contentStream = await ChatClient.GetStream(contentUrl, cancellationToken).ConfigureAwait(false);
                return AttachmentComposer.CreateWebReferenceWithPreview(fileName, fileName, url, contentStream, mimeType);
            }
            // The advertised size is used only for unencrypted files; encrypted ones report length
            // 0.
            var length = content.File == null ? content.AttachmentInfo.Size : 0;
            return new AttachmentComposer(AttachmentType.WebReference, fileName, fileName, url, null, content.AttachmentInfo.MimeType, length);
        }

        /// <summary>
        /// Decodes the key as base64url, the JWK form Matrix uses for attachment keys, and the IV
        /// as base64. Both are then passed to the shared AES-CTR routine.
        /// </summary>
        internal static byte[] AesCtrDecrypt(byte[] cipherText, string base64Key, string base64Iv)
        {
            var key = Microsoft.IdentityModel.Tokens.Base64UrlEncoder.DecodeBytes(base64Key);
            var iv = Encryption.Base64.AsArray(base64Iv);
            return Encryption.CryptoUtility.AesCtr(key, iv, cipherText, false);
        }

        /// <summary>
        /// Re-renders an existing message in place from new content. The HtmlText bit is set or
        /// cleared to match the new output, and Edited is added for m.replace. For edits the
        /// m.new_content text is rendered rather than the fallback body. BeginUpdate and EndUpdate
        /// bracket the changes so they are applied together.
        /// </summary>
        private async Task UpdateMessage(MessageContent content, MessageEvent messageEvent, IMMessage message, CancellationToken cancellationToken)
        {
            var (newMessage, isHtml) = await FormatMessageBody(messageEvent.RoomId!, content, cancellationToken).ConfigureAwait(false);

            message.BeginUpdate();
            message.Message = newMessage;
            message.Flags = isHtml ? (message.Flags | IMFlags.HtmlText) : (message.Flags & ~IMFlags.HtmlText);

            if (content.RelatesTo?.RelType == "m.replace")
            {
                message.Flags |= IMFlags.Edited;
            }
            message.EndUpdate();
        }

        /// <summary>
        /// Returns the display text and whether it is HTML. Content marked "encrypted" is returned
        /// untouched and treated as HTML. Other content gets any reply quote prepended, and
        /// m.new_content is preferred over the top-level body.
        /// </summary>
        internal async Task<(string Content, bool IsHtml)> FormatMessageBody(string roomId, MessageContent content, CancellationToken cancellationToken)
        {
            if (content.Format == "encrypted")
            {
                return (content.Body!, true);
            }
            
            var replyContext = await FormatReplyBodyAsync(roomId, content, cancellationToken).ConfigureAwait(false);
            var bodyContent = content.NewContent ?? content;
            var formattedBody = FormatBodyContent(bodyContent, out bool isHtml);

            // The HTML flag is true if either the quote or the body produced HTML.
            return (replyContext.ReplyContext + formattedBody, replyContext.IsHtml || isHtml);
        }

        /// <summary>
        /// Builds a quoted block for a rich reply. Thread relations are skipped because their
        /// in-reply-to only points at the previous thread message. A replied event that is not
        /// plain message content, encrypted ones included, gives no quote. The quote is formatted
        /// with FormatMessageBody, so a reply to a reply nests blocks.
        /// </summary>
        private async Task<(string ReplyContext, bool IsHtml)> FormatReplyBodyAsync(
           string roomId, MessageContent content, CancellationToken cancellationToken)
        {
            if (content.RelatesTo?.ReplyTo?.EventId == null || content.RelatesTo.RelType == "m.thread")
            {
                return (string.Empty, false);
            }

            var repliedEvent = await ChatClient.GetEventById(content.RelatesTo.ReplyTo.EventId!, cancellationToken).ConfigureAwait(false);
            if (repliedEvent.MatrixContent is not MessageContent repliedContent)
            {
                return (string.Empty, false);
            }

            var (repliedText, repliedIsHtml) = await FormatMessageBody(roomId, repliedContent, cancellationToken).ConfigureAwait(false);
            var repliedUser = account.ContactsFolder.ContactItems.FindItemByUniqueId(repliedEvent.Sender ?? string.Empty);
            // Display names are HTML-encoded because they are inserted into markup.
            var displayName = HttpUtility.HtmlEncode(repliedUser?.FileAs ?? repliedEvent.Sender);
            
            // Avatars of 1,000,000 bytes or more are left out of the inline data URI.
            var maxSize = 1000000;
            string avatarImg = repliedUser?.Avatar is { } a && a.Length < maxSize
                ? "<img src=\"data:image/png;base64, " + Convert.ToBase64String(a) + "\" class=\"avatar\" style=\"width: 18px; height: 18px; margin-right: 4px;\">"
                : string.Empty;

            var replyContext = $"<div class=\"block\">" +
                             $"<div class=\"user_container\">{avatarImg}<h1>{displayName}</h1></div>" +
                             $"{repliedText}" +
                             $"</div>";

            return (replyContext, repliedIsHtml);
        }

        /// <summary>
        /// HTML-formatted events render formatted_body. Otherwise the body is HTML-decoded first
        /// and the plain-text conversion reports whether it produced HTML.
        /// </summary>
        private string FormatBodyContent(MessageContent bodyContent, out bool isHtml)
        {
            if (bodyContent.Format == "org.matrix.custom.html")
            {
                isHtml = true;
                return bodyFormatter.FromMatrixHtml(bodyContent.FormattedBody ?? string.Empty);
            }
            
            var decodedBody = HttpUtility.HtmlDecode(bodyContent.Body) ?? string.Empty;
            return bodyFormatter.FromPlainText(decodedBody, out isHtml);
        }

        public string ToMatrixHtml(string message, out bool isHtml, out List<string> mentions)
            => bodyFormatter.ToMatrixHtml(message, out isHtml, out mentions);

        /// <summary>
        /// Checks the shared cache only: true when a cached reaction on the message has the same
        /// name and user id.
        /// </summary>
        public bool HasReaction(string reaction, string messageId, string userId)
        {
            return reactions.GetMessageReactions(messageId).Any(r => r.Name == reaction && r.UserUin == userId);
        }

        /// <summary>
        /// Removes a reaction by redacting its event. Nothing is sent when the cache holds no event
        /// id for it.
        /// </summary>
        public async Task DeleteReaction(string roomId, string messageId, ItemReaction reaction, CancellationToken cancellationToken)
        {
            var reactionEventId = reactions.GetReactionEventId(reaction, messageId);
            if (reactionEventId != null)
            {
                await ChatClient.DeleteEvent(roomId, reactionEventId, cancellationToken);
            }
        }

        /// <summary>
        /// Handles a to-device Olm message. The ciphertext map is keyed by each recipient device's
        /// Curve25519 key, which Matrix writes as unpadded base64, so the local key has its '='
        /// padding trimmed before lookup. A missing local key throws. A message with no entry for
        /// this device is logged and ignored. Type 0 starts a new session and other types use an
        /// existing one.
        /// </summary>
        internal async Task HandleEncryptedMessage(
            ToDeviceEncryptedMessageContent encryptedMessageContent,
            string userId,
            CancellationToken cancellationToken)
        {
            string? myCurve25519Key = keysStorage.GetKey("olmKey")?.PublicKey?.Reveal()?.TrimEnd('=');
            if (myCurve25519Key.IsNullOrEmpty())
            {
                throw new InvalidOperationException("Matrix E2EE: missing local Curve25519 device key.");
            }

            if (!encryptedMessageContent.CipherText.TryGetValue(myCurve25519Key, out var cipher))
            {
                account.WriteLog($"Matrix E2EE: ignored to-device Olm event from {userId}; no ciphertext for local device key.");
                return;
            }

            if (cipher.Type == 0)
            {
                // Message under session negotiation
                await HandlePreKeyMessage(myCurve25519Key, encryptedMessageContent.SenderKey, cipher, userId, cancellationToken).ConfigureAwait(false);
            }
            else
            {
                // Message under established session
                await HandleOlmMessage(myCurve25519Key, encryptedMessageContent.SenderKey, cipher, userId, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Builds an inbound session from the pre-key message, decrypts it, and saves the session
        /// under the sender's key so later type 1 messages find it. The consumed one-time key is
        /// deleted, while a fallback key is kept for reuse. The payload is checked after the
        /// session is saved.
        /// </summary>
        private async Task HandlePreKeyMessage(string recipientCurve25519Key, string senderCurve25519Key, ToDeviceEncryptedMessageContent.CipherTextValue cipher, string senderUserId, CancellationToken cancellationToken)
        {
            // Use olm to decrypt the message
            var olmMessage = OlmPreKeyMessage.Create(Encryption.Base64.AsArray(cipher.Body)!);
            var result = olmSessionFactory.CreateSession(recipientCurve25519Key, olmMessage);
            var decrypt = result.Session.DecryptPreKeyMessage(olmMessage);
            olmSessionFactory.SaveOlmSession(senderCurve25519Key, result.Session);
            if (!keysStorage.IsFallbackKey(result.ConsumedKeyId))
            {
                // If the key is an one-time key, delete it since it's no longer needed
                keysStorage.DeleteKey(result.ConsumedKeyId);
            }
            await ProcessDecryptedOlmPayload(decrypt, senderUserId, senderCurve25519Key, recipientCurve25519Key, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Decrypts with the saved session for the sender key and saves it again, because
        /// decryption advances its state. A missing session raises KeyNotFoundException. Every
        /// failure is reported and logged, then rethrown to the caller.
        /// </summary>
        private async Task HandleOlmMessage(string recipientCurve25519Key, string senderCurve25519Key, ToDeviceEncryptedMessageContent.CipherTextValue cipher, string senderUserId, CancellationToken cancellationToken)
        {
            try
            {
                var olmMessage = OlmMessage.Create(Encryption.Base64.AsArray(cipher.Body)!);
                byte[]? decrypt = null;
                if (olmSessionFactory.TryGetOlmSession(senderCurve25519Key, out var session))
                {
                    decrypt = session!.DecryptOlmMessage(olmMessage);
                    olmSessionFactory.SaveOlmSession(senderCurve25519Key, session);
                }
                if (decrypt == null)
                {
                    throw new KeyNotFoundException($"No matching Olm session for type=1 to-device message (sender key {senderCurve25519Key}).");
                }
                await ProcessDecryptedOlmPayload(decrypt, senderUserId, senderCurve25519Key, recipientCurve25519Key, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                account.ReportException(ex);
                account.WriteLog($"Matrix E2EE: failed to decrypt Olm message for sender key {senderCurve25519Key}: {ex.Message}");
                throw;
            }
        }

        /// <summary>
        /// The plaintext is acted on only after the sender device is authenticated and every
        /// binding field is checked; either step throws on mismatch. Only room_key and
        /// m.secret.send contents are handled, and any other type is ignored.
        /// </summary>
        private async Task ProcessDecryptedOlmPayload(byte[] plainText, string senderUserId, string senderCurve25519Key, string recipientCurve25519Key, CancellationToken cancellationToken)
        {
            var senderDevice = await GetAuthenticatedSenderDevice(senderUserId, senderCurve25519Key, cancellationToken).ConfigureAwait(false);
            ValidateDecryptedOlmPayload(plainText, senderUserId, senderDevice, recipientCurve25519Key);
            var evt = JsonSerializer.Deserialize<MessageEvent>(plainText, MatrixJsonSourceGenerationContext.Default.MessageEvent);
            if (evt?.MatrixContent is RoomKeyContent roomKeyContent)
            {
                HandleRoomKey(roomKeyContent);
            }
            else if (evt?.MatrixContent is SecretSendContent secretSendContent)
            {
                await HandleSecretKey(secretSendContent, evt.Sender ?? senderUserId, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Queries the sender's device keys and drops devices whose signatures do not check out. It
        /// returns the one signed device whose curve25519:&lt;deviceId&gt; key equals the sender
        /// key from the envelope, and throws if the user or such a device is absent.
        /// </summary>
        private async Task<DeviceKeys> GetAuthenticatedSenderDevice(string senderUserId, string senderCurve25519Key, CancellationToken cancellationToken)
        {
            var response = await ChatClient.GetVerificationKeys([senderUserId], cancellationToken).ConfigureAwait(false);
            DeviceKeysSignatureVerifier.RemoveUnsignedOrInvalidDeviceKeys(response);
            if (!response.DeviceKeys.TryGetValue(senderUserId, out var senderDevices))
            {
                throw new InvalidOperationException($"Matrix E2EE: sender {senderUserId} has no signed devices in /keys/query.");
            }

            // Accept the Olm payload only when its sender_key belongs to one signed device
            // for the embedded sender. The Ed25519 fingerprint inside the plaintext is then
            // checked against that specific device.
            return senderDevices.Values.FirstOrDefault(device =>
                device.Keys.TryGetValue($"curve25519:{device.DeviceId}", out var key) &&
                string.Equals(key, senderCurve25519Key, StringComparison.Ordinal))
                ?? throw new InvalidOperationException($"Matrix E2EE: sender_key {senderCurve25519Key} is not bound to a signed device for {senderUserId}.");
        }

        /// <summary>
        /// Rejects the plaintext unless sender, recipient, the sender device's Ed25519 key and the
        /// local Ed25519 and Curve25519 keys all match exactly. A missing field makes GetProperty
        /// throw, which also rejects the payload.
        /// </summary>
        private void ValidateDecryptedOlmPayload(byte[] plainText, string senderUserId, DeviceKeys senderDevice, string recipientCurve25519Key)
        {
            using var document = JsonDocument.Parse(plainText);
            var root = document.RootElement;
            var payloadSender = root.GetProperty("sender").GetString();
            var payloadRecipient = root.GetProperty("recipient").GetString();
            var payloadSenderEd25519 = root.GetProperty("keys").GetProperty("ed25519").GetString();
            var payloadRecipientEd25519 = root.GetProperty("recipient_keys").GetProperty("ed25519").GetString();
            // Throws if the authenticated device has no ed25519:<deviceId> key.
            var expectedSenderEd25519 = senderDevice.Keys["ed25519:" + senderDevice.DeviceId];
            var localEd25519 = keysStorage.GetKey("deviceKey")?.PublicKey.Reveal().TrimEnd('=');
            var localCurve25519 = keysStorage.GetKey("olmKey")?.PublicKey.Reveal().TrimEnd('=');
            // The configured Matrix user id is preferred over the account's user id as the
            // expected recipient.
            var expectedRecipient = account.MatrixConfiguration.UserId ?? account.UserUin;

            if (!string.Equals(payloadSender, senderUserId, StringComparison.Ordinal))
            {
                throw new InvalidOperationException($"Matrix E2EE: rejected Olm payload with mismatched sender {payloadSender} (expected {senderUserId}).");
            }
            if (!string.Equals(payloadRecipient, expectedRecipient, StringComparison.Ordinal))
            {
                throw new InvalidOperationException($"Matrix E2EE: rejected Olm payload for recipient {payloadRecipient} (expected {expectedRecipient}).");
            }
            if (!string.Equals(payloadSenderEd25519, expectedSenderEd25519, StringComparison.Ordinal))
            {
                throw new InvalidOperationException($"Matrix E2EE: rejected Olm payload with mismatched sender ed25519 key for {senderUserId}/{senderDevice.DeviceId}.");
            }
            if (!string.Equals(payloadRecipientEd25519, localEd25519, StringComparison.Ordinal))
            {
                throw new InvalidOperationException("Matrix E2EE: rejected Olm payload with mismatched recipient ed25519 key.");
            }
            if (!string.Equals(recipientCurve25519Key, localCurve25519, StringComparison.Ordinal))
            {
                throw new InvalidOperationException("Matrix E2EE: rejected Olm payload with mismatched recipient curve25519 key.");
            }
        }

        /// <summary>
        /// Stores a Megolm session key under its room and session id, creating the room's map on
        /// first use. A later key for the same session overwrites the earlier one, and
        /// GetRoomSessionKey reads from the same map.
        /// </summary>
        internal void HandleRoomKey(RoomKeyContent content)
        {
            // Register room key that can be used to decrypt messages
            if (!account.MatrixConfiguration.RoomPublicKeys.TryGetValue(content.RoomId!, out var room))
            {
                room = new ConcurrentDictionary<string, RoomPublicKey>();
                account.MatrixConfiguration.RoomPublicKeys.Add(content.RoomId!, room);
            }
            room[content.SessionId!] = new RoomPublicKey
            {
                Algorithm = content.Algorithm,
                SessionId = content.SessionId!,
                SessionKey = content.SessionKey!,
                RoomId = content.RoomId
            };
        }

        /// <summary>
        /// Accepts only a non-empty secret whose request id ends in "backupKey". The secret is
        /// stored as the backup key and room keys are fetched from backup. A request_cancellation
        /// is then sent to all of the user's own devices ("*") so the others stop answering the
        /// request. Other request ids are logged and dropped without cancellation.
        /// </summary>
        private async Task HandleSecretKey(SecretSendContent secretContent, string senderUserId, CancellationToken cancellationToken)
        {
            if (secretContent.Secret.IsNullOrEmpty())
            {
                account.WriteLog($"Matrix E2EE: rejected empty m.secret.send payload for request {secretContent.RequestId}.");
                return;
            }

            if (secretContent.RequestId.EndsWith("backupKey", StringComparison.Ordinal))
            {
                var newKeyPair = new KeyPair(secretContent.Secret!, "");
                keysStorage.StoreKey("backupKey", newKeyPair);
                await account.FetchRoomKeys(cancellationToken);
            }
            else
            {
                account.WriteLog($"Matrix E2EE: rejected unsupported m.secret.send request id {secretContent.RequestId}.");
                return;
            }
            var secretRequest = new SecretRequest
            {
                Action = "request_cancellation",
                RequestId = secretContent.RequestId,
                RequestingDeviceId = account.MatrixConfiguration.DeviceId
            };
            await ChatClient.SendToDeviceSecretRequest(secretRequest, account.UserUin, "*", cancellationToken).ConfigureAwait(false);
        }

        internal void HandleForwardedRoomKey(ForwardedRoomKeyContent forwardedRoomKeyContent)
        {
        }

        /// <summary>
        /// Decrypts a Megolm room event. Failure, or decrypted content that is not a message,
        /// yields an "unknown encryption" system message flagged IsEncrypted. An edit of a stored
        /// message updates it and returns null. Anything else is parsed with the IsEncrypted flag
        /// and thread data read from unsigned relations.
        /// </summary>
        private async Task<IIMMessage?> MapEncryptedMessage(
            EncryptedMessageContent content,
            MessageEvent messageEvent,
            ContactItem channel,
            ContactIM im,
            ContactItem sender,
            CancellationToken cancellationToken)
        {
            var decryptedEvent = await DecryptMessageContent(content, im.Uin, cancellationToken).ConfigureAwait(false);
            if (decryptedEvent?.MatrixContent is not MessageContent decryptedContent)
            {
                return systemMessageMapper.MapSystemMessage(
                    Resources.Base.UnknownEncryption,
                    messageEvent,
                    channel,
                    im,
                    sender,
                    IMFlags.IsEncrypted);
            }

            // The relation restore must run before thread info is read and the edit check is made,
            // since it can rewrite RelatesTo.
            var messageContent = CreateEncryptedMessageContent(content, decryptedContent);
            await RestoreEncryptedReplacementRelationAsync(messageContent, cancellationToken).ConfigureAwait(false);
            var encryptedThreadInfo = GetEncryptedThreadInfo(messageEvent, messageContent);

            if (TryGetEncryptedReplacementMessage(content, out var existingMessage))
            {
                await UpdateMessage(messageContent, messageEvent, existingMessage!, cancellationToken).ConfigureAwait(false);
                return null;
            }
            
            return await ParseMessage(messageContent, messageEvent, channel, sender, cancellationToken, MessageType.None, IMFlags.IsEncrypted, encryptedThreadInfo).ConfigureAwait(false);
        }

        /// <summary>
        /// Builds the content stored for an encrypted event. The body becomes the serialized
        /// encrypted content marked "encrypted", so FormatMessageBody passes it through unchanged.
        /// The decrypted body is kept as the file and thumbnail name, which GetAttachment uses.
        /// Relation, attachment, mention and replacement fields fall back to the outer encrypted
        /// content, where Matrix leaves m.relates_to in clear.
        /// </summary>
        private MessageContent CreateEncryptedMessageContent(EncryptedMessageContent encryptedContent, MessageContent decryptedContent)
        {
            var bodyBackup = decryptedContent.Body;
            
            // The decrypted content object itself is changed as well, not only the new one.
            decryptedContent.Format = "encrypted";
            decryptedContent.Body = JsonSerializer.Serialize(encryptedContent, MatrixJsonSourceGenerationContext.Default.EncryptedMessageContent);
            
            var messageContent = new MessageContent
            {
                Body = decryptedContent.Body,
                Format = "encrypted",
                MessageType = decryptedContent.MessageType,
                RelatesTo = decryptedContent.RelatesTo ?? encryptedContent.RelatesTo,
                AttachmentInfo = decryptedContent.AttachmentInfo ?? encryptedContent.AttachmentInfo,
                Mentions = decryptedContent.Mentions ?? encryptedContent.Mentions,
                NewContent = decryptedContent.NewContent ?? encryptedContent.NewContent,
                File = decryptedContent.File
            };
            
            if (messageContent.File != null)
            {
                messageContent.File.Name = bodyBackup;
            }
            if (messageContent.AttachmentInfo?.ThumbnailFile != null)
            {
                messageContent.AttachmentInfo.ThumbnailFile.Name = bodyBackup;
            }
            
            return messageContent;
        }

        /// <summary>
        /// For an encrypted edit, fetches the original event and, if it was in a thread, copies its
        /// thread relation. After the swap the content carries m.thread instead of m.replace, so
        /// ResolveMessageParseState treats the edit as a reply in that thread.
        /// </summary>
        private async Task RestoreEncryptedReplacementRelationAsync(
            MessageContent messageContent,
            CancellationToken cancellationToken)
        {
            if (messageContent.RelatesTo?.RelType != "m.replace" || messageContent.RelatesTo.EventId == null)
            {
                return;
            }

            var originalEvent = await ChatClient.GetEventById(
                messageContent.RelatesTo.EventId,
                cancellationToken).ConfigureAwait(false);

            if (originalEvent.MatrixContent is EncryptedMessageContent originalEncrypted &&
                originalEncrypted.RelatesTo?.RelType == "m.thread")
            {
                messageContent.RelatesTo = originalEncrypted.RelatesTo;
            }
        }

        /// <summary>
        /// Reads unsigned m.relations and returns the thread summary if present. Otherwise, if an
        /// aggregated edit exists, its raw content text replaces the body, which is shown as is
        /// because the format is "encrypted".
        /// </summary>
        private ThreadInfo? GetEncryptedThreadInfo(MessageEvent messageEvent, MessageContent messageContent)
        {
            if (messageEvent.Unsigned?.ExtraData?.TryGetValue("m.relations", out var relationsElement) != true)
                return null;

            var relations = JsonSerializer.Deserialize<Relations>(relationsElement, MatrixJsonSourceGenerationContext.Default.Relations);
            if (relations?.ThreadInfo != null)
            {
                return relations.ThreadInfo;
            }

            if (relations?.MessageReplace != null)
            {
                messageContent.Body = relations.MessageReplace.Content.ToString();
            }
            
            return null;
        }

        /// <summary>
        /// Checks the outer encrypted content's relation and succeeds only when the edit target is
        /// already stored, handing back that message.
        /// </summary>
        private bool TryGetEncryptedReplacementMessage(
            EncryptedMessageContent content,
            out IMMessage? existingMessage)
        {
            existingMessage = null;
            if (content.RelatesTo?.RelType != "m.replace" || content.RelatesTo.EventId == null)
            {
                return false;
            }

            var existingMessageItem = account.ChatMessagesFolder.ChatMessageItems.FindItemByUniqueId(content.RelatesTo.EventId);
            if (existingMessageItem == null)
            {
                return false;
            }

            existingMessage = existingMessageItem;
            return true;
        }

        /// <summary>
        /// Finds the session key, locally or from backup, builds a Megolm inbound session on each
        /// call, decrypts the base64 ciphertext and parses the event. Any exception is reported
        /// with the room and session ids and turned into null, which callers treat as
        /// undecryptable.
        /// </summary>
        internal async Task<MessageEvent?> DecryptMessageContent(EncryptedMessageContent content, string roomId, CancellationToken cancellationToken)
        {
            try
            {
                var sessionKey = await GetOrSyncSessionKey(roomId, content.SessionId!, cancellationToken);
                if (sessionKey == null) { return null; }
                var inboundSession = MegolmSession.CreateInboundSession(sessionKey);
                var cipherText = Encryption.Base64.AsArray(content.CipherText!)!;
                var decrypted = inboundSession.Decrypt(cipherText);
                return JsonSerializer.Deserialize<MessageEvent>(decrypted, MatrixJsonSourceGenerationContext.Default.MessageEvent);
            }
            catch (Exception ex)
            {
                ex.Data["RoomId"] = roomId;
                ex.Data["SessionId"] = content.SessionId;
                account.ReportException(ex);
            }
            return null;
        }

        /// <summary>
        /// The server backup is consulted only when the key is not held locally, and the lookup is
        /// retried once afterwards. Null means the key is unavailable.
        /// </summary>
        private async Task<string?> GetOrSyncSessionKey(string roomId, string sessionId, CancellationToken cancellationToken)
        {
            var key = GetRoomSessionKey(roomId, sessionId);
            if (key != null) { return key; }
            await SyncRoomKeys(roomId, cancellationToken).ConfigureAwait(false);
            return GetRoomSessionKey(roomId, sessionId);
        }

        /// <summary>
        /// Reads the room/session map that HandleRoomKey and the backup sync fill.
        /// </summary>
        private string? GetRoomSessionKey(string roomId, string sessionId)
        {
            if (account.MatrixConfiguration.RoomPublicKeys.TryGetValue(roomId, out var room) && room.TryGetValue(sessionId, out var session))
            {
                return session.SessionKey;
            }
            return null;
        }

        /// <summary>
        /// Downloads the room's backed-up sessions for the current backup version. They are stored
        /// only when the session backup key can be obtained, otherwise nothing is stored and the
        /// retry in GetOrSyncSessionKey still finds no key.
        /// </summary>
        private async Task SyncRoomKeys(string roomId, CancellationToken cancellationToken)
        {
            var versionInfo = await ChatClient.GetRoomKeysVersion(cancellationToken).ConfigureAwait(false);
            var response = await ChatClient.GetRoomKeys(versionInfo.Version!, roomId, cancellationToken).ConfigureAwait(false);
            var sessionBackupBytes = await account.TryGetSessionBackupKey(cancellationToken).ConfigureAwait(false);
            if (sessionBackupBytes != null)
            {
                account.StoreRoomPublicKeys(roomId, response.Sessions, sessionBackupBytes);
            }
        }
    }
}
