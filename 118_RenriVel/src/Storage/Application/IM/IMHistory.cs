/*
 * Stores and reads an account's instant-message history through the account's message repository,
 * filtering items by contact, message type, thread, flags and time. Read methods wrap each
 * repository item in an IMMessage bound to the same account. Conversation counts and listings
 * share one message-type and thread filter, and they leave out SearchResult items. Full listings
 * sort ascending by "time", while paged reads sort descending and then reverse, so the newest page
 * comes back oldest-first. Removal methods delete items matched by contact, by a missing Read
 * flag, or by both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Storage.Data;
using RenriVel.Storage.IM.Data;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Application.IM;

public class IMHistory
{
    /// <summary>
    /// Supplies the message repository and is passed to every IMMessage built here; the constructor
    /// rejects null, so it is never null.
    /// </summary>
    private readonly IIMAccount account;

    public IMHistory(IIMAccount account)
    {
        this.account = account ?? throw new ArgumentNullException(nameof(account));
    }

    private IRepository<IIMMessageRepositoryItem> IMMessageRepository =>
        account.ItemRepositories.IMMessageRepository;

    /// <summary>
    /// Shared by all instances and added to most queries so that items of type SearchResult stay
    /// out of counts and listings.
    /// </summary>
    private static readonly QueryCondition NotSearchResultQuery =
        new NotQuery(new MessageTypeQuery(MessageType.SearchResult));

    public IMMessage AddIMMessage(IIMMessage message)
    {
        IMMessage storageMessage = new IMMessage(account, message);
        // The new message is added to its folder's chat item collection before its attachments are
        // copied in.
        storageMessage.Folder.ChatMessageItems.Add(storageMessage);

        // The message must also implement IAttachmentsItem, or this cast throws
        // InvalidCastException.
        foreach (IAttachment attachmentMetadata in ((IAttachmentsItem)message).Attachments)
        {
            storageMessage.Attachments.Add(attachmentMetadata);
        }

        return storageMessage;
    }

    public ulong GetIMMessagesCount(IMType type, ulong contactId)
    {
        QueryCondition messageQuery = GetMessagesWithThreadsQuery();

        return IMMessageRepository.GetCount(
            BooleanQuery.MatchAll(messageQuery, new UserQuery(type, contactId), NotSearchResultQuery));
    }

    /// <summary>
    /// This is a lazy iterator, so the query only runs when enumeration starts. The token is
    /// checked before each item, and a cancelled token ends enumeration with
    /// OperationCanceledException.
    /// </summary>
    public IEnumerable<IMMessage> FindIMMessages(IMType type, ulong contactId, CancellationToken cancellationToken)
    {
        QueryCondition messageQuery = GetMessagesWithThreadsQuery();

        IEnumerable<IIMMessageRepositoryItem> storageMessages = IMMessageRepository.Find(
            BooleanQuery.MatchAll(messageQuery, new UserQuery(type, contactId), NotSearchResultQuery),
            new OrderModifier(new SortField("time", SortField.SortOrder.Ascending))) ??
            Enumerable.Empty<IIMMessageRepositoryItem>();

        foreach (IIMMessageRepositoryItem storageMessage in storageMessages)
        {
            // Cancel enumeration if the task has been canceled.
            cancellationToken.ThrowIfCancellationRequested();

            yield return ComposeMessage(storageMessage);
        }
    }

    /// <summary>
    /// Returns one page of messages older than olderThan, which is converted to UTC for the query,
    /// in oldest-first order. isComplete is false when more older messages remain, and a maxCount
    /// of 0 means no limit.
    /// </summary>
    public IEnumerable<IMMessage> FindIMMessages(
        IMType type, ulong contactId, DateTime olderThan, int maxCount, out bool isComplete)
    {
        QueryCondition messageQuery = GetMessagesWithThreadsQuery();

        QueryCondition condition = BooleanQuery.MatchAll(messageQuery,
            new UserQuery(type, contactId),
            new OlderThanQuery(olderThan.ToUniversalTime()),
            NotSearchResultQuery);

        return FindIMMessages(condition, maxCount, out isComplete);
    }

    /// <summary>
    /// Matches Standard or Thread items, but excludes items flagged ThreadReply unless they also
    /// match IsThreadQuery.
    /// </summary>
    private static QueryCondition GetMessagesWithThreadsQuery()
    {
        QueryCondition messageTypesQuery = BooleanQuery.MatchAny(new MessageTypeQuery(MessageType.Standard),
            new MessageTypeQuery(MessageType.Standard),
            new MessageTypeQuery(MessageType.Thread));

        QueryCondition threadQuery = BooleanQuery.MatchAny(
            new NotQuery(new IMFlagsQuery(IMFlags.ThreadReply)), new IsThreadQuery());

        return BooleanQuery.MatchAll(messageTypesQuery, threadQuery);
    }

    public void RemoveIMMessages(IMType type, ulong contactId)
    {
        // Deletes every item for the contact, whatever its type, flags or search-result status.
        IMMessageRepository.Remove(IMMessageRepository.Find(new UserQuery(type, contactId)));
    }

    /// <summary>
    /// This method returns a list instead of using yield because iterators cannot have out
    /// parameters. For example, with maxCount 20 the query asks for 21 newest items. If 21 arrive,
    /// the first 20 are composed and isComplete becomes false; if 20 or fewer arrive, isComplete
    /// stays true.
    /// </summary>
    private IEnumerable<IMMessage> FindIMMessages(QueryCondition condition, int maxCount, out bool isComplete)
    {
        isComplete = true;

        List<IMMessage> imMessages = new List<IMMessage>(maxCount);

        IEnumerable<IIMMessageRepositoryItem> storageItems = IMMessageRepository.Find(condition,
            new OrderModifier(new SortField("time", SortField.SortOrder.Descending)),
            maxCount != 0 ? maxCount + 1 : null) ?? Enumerable.Empty<IIMMessageRepositoryItem>();

        foreach (IIMMessageRepositoryItem storageItem in storageItems)
        {
            if (maxCount == 0 || imMessages.Count < maxCount)
            {
                imMessages.Add(ComposeMessage(storageItem));
            }
            else
            {
                isComplete = false;
                // We have added one extra message, to determine if there are more messages.
                // Do not compose this last message in the list because we will not be using it.
            }
        }

        imMessages.Reverse(); // we made query in reverse sorted order, but we need to return items in correct order
        return imMessages;
    }

    /// <summary>
    /// Counts the thread's Thread and ThreadReply items for the contact, leaving out items carrying
    /// the ThreadReply flag. Search results are counted only when includeSearchResults is true.
    /// </summary>
    public ulong GetThreadRepliesCount(
        IMType type, ulong contactId, string thread, bool includeSearchResults)
    {
        List<QueryCondition> conditions = new()
        {
            new UserQuery(type, contactId),
            new ThreadQuery(thread),
            BooleanQuery.MatchAny(
                new MessageTypeQuery(MessageType.ThreadReply),
                new MessageTypeQuery(MessageType.Thread)),
            new NotQuery(new IMFlagsQuery(IMFlags.ThreadReply))
        };

        if (!includeSearchResults)
        {
            conditions.Add(NotSearchResultQuery);
        }

        QueryCondition query = BooleanQuery.MatchAll(conditions.ToArray());

        return IMMessageRepository.GetCount(query);
    }

    /// <summary>
    /// Builds the same conditions as GetThreadRepliesCount, so the count matches what this yields.
    /// Items come lazily in ascending time order, with no cancellation check.
    /// </summary>
    public IEnumerable<IMMessage> GetThreadReplies(
            IMType type, ulong contactId, string thread, bool includeSearchResults)
    {
        List<QueryCondition> conditions = new()
        {
            new UserQuery(type, contactId),
            new ThreadQuery(thread),
            BooleanQuery.MatchAny(
                new MessageTypeQuery(MessageType.ThreadReply),
                new MessageTypeQuery(MessageType.Thread)),
            new NotQuery(new IMFlagsQuery(IMFlags.ThreadReply))
        };
        if (!includeSearchResults)
        {
            conditions.Add(NotSearchResultQuery);
        }
        QueryCondition query = BooleanQuery.MatchAll(conditions.ToArray());

        foreach (IIMMessageRepositoryItem storageItem in IMMessageRepository.Find(query,
                    new OrderModifier(new SortField("time", SortField.SortOrder.Ascending))))
        {
            yield return ComposeMessage(storageItem);
        }
    }

    private IMMessage ComposeMessage(IIMMessageRepositoryItem storageItem)
    {
        return new IMMessage(account, storageItem);
    }

    public void DeleteHistory(IMType type, string uin)
    {
        // Only this contact's items that lack the Read flag are removed, and read items are kept.
        var query = BooleanQuery.MatchAll(new UserQuery(type, uin), new NotQuery(new IMFlagsQuery(IMFlags.Read)));

        IMMessageRepository.Remove(
            account.ItemRepositories.IMMessageRepository?.Find(query) ??
            Enumerable.Empty<IIMMessageRepositoryItem>());
    }

    public void DeleteHistory()
    {
        // Removes items lacking the Read flag across all contacts and types.
        var query = new NotQuery(new IMFlagsQuery(IMFlags.Read));

        IMMessageRepository.Remove(
            account.ItemRepositories.IMMessageRepository?.Find(query) ??
            Enumerable.Empty<IIMMessageRepositoryItem>());
    }
}
