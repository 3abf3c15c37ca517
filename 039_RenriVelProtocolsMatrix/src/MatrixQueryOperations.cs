/*
 * Fetches data on demand: user search, older messages for the archive, pages of messages around a
 * context, and replies in a thread. Each method checks account.IsConnected and finds the channel
 * in ContactsFolder by its uin. A disconnected account or an unknown channel gives an empty or
 * failed page, or an empty archive report. Message fetches go through MessageSynchronizer with a
 * token linked to both the account's token and the caller's, so either one can cancel the work.
 * Search results become contacts through ContactSynchronizer.GetOrCreateContact. Thread replies
 * are also raised through account.OnMessagesReceived.
 */
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Protocols.Matrix.Models;
using RenriVel.Storage.Application.IM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.Matrix
{
    // On-demand fetchers: archived messages, thread replies, user search.
    internal sealed partial class MatrixQueryOperations
    {
        private readonly MatrixAccount account;
        private readonly ContactSynchronizer contactSynchronizer;
        private readonly MessageSynchronizer messageSynchronizer;


        public MatrixQueryOperations(MatrixAccount account,
                                     ContactSynchronizer contactSynchronizer,
                                     MessageSynchronizer messageSynchronizer)
        {
            this.account = account;
            this.contactSynchronizer = contactSynchronizer;
            this.messageSynchronizer = messageSynchronizer;
        }

        public async Task<ChatPage<IContact>> SearchUsers(string searchText, object nextPage, CancellationToken cancellationToken)
        {
            // An empty search text or a disconnected account returns an empty page without any
            // request.
            if (!account.IsConnected() || searchText.IsNullOrEmpty())
            {
                return ChatPage<IContact>.Empty;
            }

            // The server is asked for at most 10 matches.
            var response = await account.ChatClient.SearchUsers(searchText, 10, cancellationToken).ConfigureAwait(false);
            var contacts = new List<IContact>();
            // Contacts are resolved one after another, so the list keeps the server's result
            // order.
            foreach (var userProfile in response.Results)
            {
                var contact = await contactSynchronizer.GetOrCreateContact(userProfile.UserId, userProfile.DisplayName, userProfile.AvatarUrl, cancellationToken)
                    .ConfigureAwait(false);
                contacts.Add(contact);
            }

            // When the text is a complete user id, that user's profile is fetched directly and
            // added after the search results, so an exact id still resolves if the search missed
            // it.
            if (IsMatrixUserId(searchText))
            {
                // A failed profile lookup is swallowed, so the search results gathered so far are
                // still returned.
                try
                {
                    var userProfile = await account.ChatClient.GetUserProfile(searchText ?? string.Empty, cancellationToken).ConfigureAwait(false);
                    var contact = await contactSynchronizer.GetOrCreateContact(searchText!, userProfile.DisplayName, userProfile.AvatarUrl, cancellationToken)
                        .ConfigureAwait(false);
                    contacts.Add(contact);
                }
                catch (Exception)
                {
                    // Can't resolve the user profile
                }
            }

            // A null next-page value means the result is a single page with no further pages.
            return new ChatPage<IContact>(contacts, null);
        }

        /// <summary>
        /// Loads the next page of older messages of the channel and reports them through the
        /// account's archive-loaded event; an unknown channel or a disconnected account reports none.
        /// </summary>
        public async Task GetArchivedMessages(ContactIM user, string requestId, CancellationToken cancellationToken)
        {
            // A disconnected account is treated like an unknown channel.
            var channel = account.IsConnected() ? account.ContactsFolder.ContactItems.FindItemByUniqueId(user.Uin) : null;
            if (channel == null)
            {
                // An empty list is still reported with the requestId, so whoever asked for the
                // archive always gets an answer.
                account.OnArchiveMessagesLoaded(user, [], requestId);
                return;
            }

            using var cts = CancellationTokenSource.CreateLinkedTokenSource(account.CancellationToken, cancellationToken);
            var messages = await messageSynchronizer.GetArchivedMessages(user, channel, requestId, cts.Token).ConfigureAwait(false);
            account.OnArchiveMessagesLoaded(user, messages, requestId);
        }

        public async Task<ChatPage> GetMessages(ContactIM user, ChatMessagesContext context, MessagesDirection direction, int? pageSize, CancellationToken cancellationToken)
        {
            if (!account.IsConnected())
            {
                return ChatPage.Empty;
            }

            var channel = account.ContactsFolder.ContactItems.FindItemByUniqueId(user.Uin);
            if (channel == null)
            {
                // An unknown channel gives Failed here, while a disconnected account gives Empty.
                return ChatPage.Failed;
            }

            using var cts = CancellationTokenSource.CreateLinkedTokenSource(account.CancellationToken, cancellationToken);
            return await messageSynchronizer.GetMessageContext(channel, user, context, direction, pageSize, cts.Token).ConfigureAwait(false);
        }

        public async Task<ChatPage> GetThreadReplies(string channelId, string thread, string cursor,
                                                     CancellationToken cancellationToken)
        {
            if (!account.IsConnected())
            {
                return ChatPage.Empty;
            }

            var channel = account.ContactsFolder.ContactItems.FindItemByUniqueId(channelId);
            if (channel == null)
            {
                // Unlike GetMessages, an unknown channel here gives Empty, not Failed.
                return ChatPage.Empty;
            }

            // A cursor of "0" is turned into a null cursor before the thread history is requested.
            var requestCursor = cursor == "0" ? null : cursor;
            using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, account.CancellationToken);
            // The history fetch runs through the account's command executor with the linked token.
            var roomMessages = await account.ExecuteCommandAsync((WorkerStatus ws, CancellationToken ct) => messageSynchronizer
                    .GetThreadHistoryAsync(channel, thread, requestCursor, ct), cts.Token, false)
                .ConfigureAwait(false);
            // Only a non-empty page is raised to listeners; Count() enumerates Messages to check
            // this.
            if (roomMessages != null && roomMessages.Messages.Count() > 0)
            {
                account.OnMessagesReceived(roomMessages.Messages);
            }
            // A null result from the executor becomes Failed.
            return roomMessages ?? ChatPage.Failed;
        }

        private static bool IsMatrixUserId(string userId)
        {
            var hasAt = userId.StartsWith('@');
            var parts = userId.Split(':', StringSplitOptions.RemoveEmptyEntries);
            if (!hasAt || parts.Length != 2)
            {
                return false;
            }
            var domainParts = parts[1].Split('.', StringSplitOptions.RemoveEmptyEntries);
            return domainParts.Length == 2;
        }
    }
}
