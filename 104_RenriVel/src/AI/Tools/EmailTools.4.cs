/*
 * Implements assistant tools that copy and move emails and conversations between folders, which
 * may belong to other accounts. It also holds the approval texts shown before moves and before
 * deletion, whether permanent or to trash, plus helpers that build search views and storage sort
 * keys. Each tool resolves its string IDs through the injected ValidationUtils and groups items by
 * their source account or folder. It then hands them to the storage layer's CopyRange or
 * MoveRange, turning OperationException into the utils' own exception. The approval-description
 * methods only resolve and count items to fill localized markdown templates. The sort helpers turn
 * requested sort parameters into SortField keys, defaulting to newest received first.
 */
using RenriVel.Accounts;
using RenriVel.AppLinks;
using RenriVel.MCP;
using RenriVel.Resources;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Mail;
using ModelContextProtocol.Server;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;

namespace RenriVel.AI.Tools;

using MCP = RenriVel.Resources.MCP;

internal static partial class EmailTools
{
    /// <summary>
    /// Builds the approval text for deleting conversations. Conversations are resolved and grouped
    /// by owning account. With permanently set, every one counts as a permanent deletion. Otherwise
    /// only those outside the Trash folder and its subfolders count as moves to trash, and ones
    /// already there are left out of both counts. Example: three conversations, one already in
    /// Trash, with permanently false, give a move-to-trash count of 2 and no permanent-deletion
    /// line.
    /// </summary>
    private static string DeleteConversationsApprovalDescription([Inject()] ValidationUtils utils, CancellationToken cancellationToken, string[] conversationIds, bool permanently = false)
    {
        // Each ID is resolved through utils in input order, so a repeated ID is resolved and
        // counted twice.
        var conversations = conversationIds.Select(utils.GetConversationFromId).ToList();

        // Holds one entry per source account, with that account's two lists.
        var accounts = new List<(IAccountWithFolder account, List<ConversationItem> conversationsForDeletion, List<ConversationItem> conversationsForMovingToTrash, Folder destinationFolderTrash)>();

        // Grouping is by the account of each conversation's folder, so each account produces
        // exactly one entry below.
        foreach (var group in conversations.GroupBy(item => item.Folder.Account))
        {
            var account = group.Key;

            var conversationsForDeletion = new List<ConversationItem>();
            var conversationsForMovingToTrash = new List<ConversationItem>();

            foreach (var conversation in group)
            {
                // Permanent mode takes every conversation whatever its folder; the trash check
                // applies only to the move-to-trash case.
                if (permanently)
                {
                    conversationsForDeletion.Add(conversation);
                }
                else if (conversation.Folder.SpecialType != SpecialFolderType.Trash
                      && !conversation.Folder.IsTrashSubfolder)
                {
                    conversationsForMovingToTrash.Add(conversation);
                }
            }

            // Determine destination folder only if needed
            Folder? destinationFolderTrash = null;
            if (conversationsForMovingToTrash.Count > 0)
            {
                destinationFolderTrash = account
                    .FolderCache.AccountFolder
                    .GetSpecialFolderWithFallback(SpecialFolderType.Trash, FolderType.Mail);
            }

            accounts.Add((
                account: account,
                conversationsForDeletion: conversationsForDeletion,
                conversationsForMovingToTrash: conversationsForMovingToTrash,
                destinationFolderTrash: destinationFolderTrash
            ));
        }

        // An entry is added for every group, so this fires only when conversationIds is empty.
        if (accounts.Count == 0)
        {
            throw utils.CreateException("No emails for deletion.");
        }

        var sb = new StringBuilder();

        // Counts are summed over all accounts, so the message reports totals rather than
        // per-account numbers.
        var conversationsForDeletionCount = accounts.Sum(x => x.conversationsForDeletion.Count);
        var conversationsForMovingToTrashCount = accounts.Sum(x => x.conversationsForMovingToTrash.Count);

        // Each line is written only for a nonzero count. If every conversation is already in trash
        // and permanently is false, neither is written and the result is an empty string.
        if (conversationsForMovingToTrashCount > 0)
        {
            sb.AppendLine(String.Format(Resources.UI.AIAssistant.AIToolsMoveConversationsToTrashApprovalMarkdown,
                                        conversationsForMovingToTrashCount));
        }

        if (conversationsForDeletionCount > 0)
        {
            sb.AppendLine(String.Format(Resources.UI.AIAssistant.AIToolsDeleteConversationsApprovalPermanentlyDeleteMarkdown,
                                        conversationsForDeletionCount));
        }

        var description = sb.ToString();

        return description;
    }

    /// <summary>
    /// Tool that copies emails and yields one result per copy, carrying the copy's email and
    /// conversation IDs. Being an iterator, none of its body runs until the caller enumerates the
    /// result, not even the destination lookup. Each account's copy happens only when enumeration
    /// reaches that group.
    /// </summary>
    [AIFunction]
    [McpServerTool(
        UseStructuredContent = true,
        Destructive = false,
        ReadOnly = false,
        Title = "Copy emails")]
    [Description("Copies specific emails from one or more accounts to a destination folder. The destination folder can belong to the same account as a source email or to a different account. Returns email and conversation IDs that include the destination account for the copied emails.")]
    [McpLocalizedTitle(nameof(MCP.CopyEmailsTitle))]
    [McpLocalizedUserDescription(nameof(MCP.CopyEmailsUserDescription))]
    private static IEnumerable<EmailCopyResultDto> CopyEmails([Inject()] ValidationUtils utils,
                                                                      CancellationToken cancellationToken,
                                                                      [Description("The unique identifiers of the emails to copy.")] string[] emailIds,
                                                                      [Description("The folder Id of the destination folder where the emails should be copied. Destination folder can belong to the same account or a different account.")] string destinationFolderId)
    {
        var destinationFolder = utils.GetFolderFromId(destinationFolderId);

        // All email IDs are resolved before the first copy starts.
        var emails = emailIds.Select(utils.GetEmailFromId).ToList();

        // Emails are copied with one CopyRange call per source account, through that account's
        // all-items folder view.
        foreach (var group in emails.GroupBy(item => item.Folder.Account))
        {
            var account = group.Key;

            List<MailItem> copiedEmails;
            // The copy sits in its own try and results are yielded after it, because C# does not
            // allow yield return inside a try block that has a catch clause.
            try
            {
                copiedEmails = account.FolderCache.AllItemFolder.MailItems.CopyRange([.. group],
                                                                                     destinationFolder,
                                                                                     cancellationToken);
            }
            catch (OperationException ex)
            {
                // Storage failures are rethrown as the utils' exception with the same message,
                // passing the original exception along.
                throw utils.CreateException(ex.Message, ex);
            }

            foreach (var copiedEmail in copiedEmails)
            {
                // IDs are read from the copied items returned by CopyRange, not from the source
                // emails.
                yield return new EmailCopyResultDto { EmailId = copiedEmail.GetEmailId(), ConversationId = copiedEmail.GetConversationId() };
            }
        }
    }

    /// <summary>
    /// Tool that copies each conversation by copying all of its mail items, and yields one
    /// conversation ID per input ID, in input order. Like CopyEmails it is an iterator, so each
    /// conversation is copied only when enumeration reaches it. A failure stops the remaining ones.
    /// </summary>
    [AIFunction]
    [McpServerTool(
        UseStructuredContent = true,
        Destructive = false,
        ReadOnly = false,
        Title = "Copy conversations")]
    [Description("Copies specific conversations and their emails from one or more accounts to a destination folder. The destination folder can belong to the same account as a source conversation or to a different account. Returns conversation IDs that include the destination account for copied conversations; when copying within the same account, the original conversation IDs are returned because the conversations remain unchanged.")]
    [McpLocalizedTitle(nameof(MCP.CopyConversationsTitle))]
    [McpLocalizedUserDescription(nameof(MCP.CopyConversationsUserDescription))]
    private static IEnumerable<string> CopyConversations([Inject()] ValidationUtils utils,
                                                                  CancellationToken cancellationToken,
                                                                  [Description("The unique identifiers of the conversations to copy.")] string[] conversationIds,
                                                                  [Description("The folder Id of the destination folder where the conversations should be copied. The destination folder may belong to the same account as a source conversation or to a different account. Conversations copied to another account receive new IDs containing the destination account; conversations copied within the same account retain their original IDs while their emails are duplicated.")] string destinationFolderId)
    {
        var destinationFolder = utils.GetFolderFromId(destinationFolderId);

        foreach (var conversationId in conversationIds)
        {
            var conversation = utils.GetConversationFromId(conversationId);

            // The mails come from a view of the conversation's folder filtered by its conversation
            // ID. They are materialized with ToList before any copying starts.
            var mailItems = conversation
                .Folder.CreateFilteredFolder(new ConversationIdQuery(conversation.ConversationId), recursiveFilter: false)
                .MailItems.ToList();

            MailItem? newItem = null;

            try
            {
                // The callback runs once per folder group and overwrites newItem each time. The
                // returned ID therefore comes from the first copy of the last group copied.
                mailItems.ForEachFolder((f, items) => { newItem = f.MailItems.CopyRange(items, destinationFolder, cancellationToken).First(); });
            }
            catch (OperationException ex)
            {
                throw utils.CreateException(ex.Message, ex);
            }

            // newItem stays null only if the callback never ran.
            if (newItem is null)
            {
                throw utils.CreateException($"Failed to copy conversation '{conversationId}' to destination folder '{destinationFolder.Path}'.");
            }

            yield return newItem.GetConversationId();
        }
    }


    /// <summary>
    /// Tool that moves emails into the destination folder, grouped by source account, and requires
    /// approval. Unlike the copy tools it is not an iterator, so the moves run as soon as it is
    /// called and nothing is returned.
    /// </summary>
    [AIFunction]
    [ApprovalRequired]
    [McpServerTool(
        UseStructuredContent = true,
        Destructive = true,
        ReadOnly = false,
        Title = "Move emails")]
    [Description("Moves specific emails from one or more accounts to a destination folder. For each source account, if the destination folder belongs to that same account, the emails retain their email and conversation IDs. If the destination folder belongs to a different account, the emails are recreated there with new IDs containing the destination account.")]
    [McpLocalizedTitle(nameof(MCP.MoveEmailsTitle))]
    [McpLocalizedUserDescription(nameof(MCP.MoveEmailsUserDescription))]
    private static void MoveEmails([Inject()] ValidationUtils utils,
                                   CancellationToken cancellationToken,
                                   [Description("The unique identifiers of the emails to move.")] string[] emailIds,
                                   [Description("The folder Id of the destination folder where the emails should be moved. Destination folder can belong to the same account or a different account.")] string destinationFolderId)
    {
        // All email IDs and the destination are resolved before any move starts.
        var emails = emailIds.Select(utils.GetEmailFromId).ToList();
        var destinationFolder = utils.GetFolderFromId(destinationFolderId);

        // One try wraps every account group. A storage failure in a later group stops the loop,
        // and nothing here reverts groups already moved.
        try
        {
            foreach (var group in emails.GroupBy(item => item.Folder.Account))
            {
                var account = group.Key;
                var accountEmails = group.ToList();
                // Each group goes through its own account's all-items view, with one MoveRange per
                // account.
                account.FolderCache.AllItemFolder.MailItems.MoveRange(accountEmails, destinationFolder, cancellationToken);
            }
        }
        catch (OperationException ex)
        {
            throw utils.CreateException(ex.Message, ex);
        }
    }

    /// <summary>
    /// Picks the approval template from the set of source accounts. One account equal to the
    /// destination's gives the same-account text. One different account gives the text that also
    /// names the source account. Several accounts fall back to the same-account text, naming only
    /// the destination. Example: 4 emails all from account A moved to a folder of account B give
    /// the different-account text with 4, A's name, the folder path and B's name.
    /// </summary>
    private static string MoveEmailsApprovalDescription([Inject()] ValidationUtils utils,
                                                        CancellationToken cancellationToken,
                                                        string[] emailIds,
                                                        string destinationFolderId)
    {
        var emails = emailIds.Select(utils.GetEmailFromId).ToList();
        var destinationFolder = utils.GetFolderFromId(destinationFolderId);

        var distinctSourceAccounts = emails
            .Select(item => item.Folder.Account)
            .Distinct()
            .ToList();

        // With no emails the distinct count is 0, so the final else formats the same-account text
        // with a count of 0.
        if (distinctSourceAccounts.Count == 1)
        {
            // With exactly one distinct account, the first email's account is that account.
            var sourceAccount = emails.First().Folder.Account;

            if (sourceAccount == destinationFolder.Account)
            {
                // The count is of the resolved list, so a repeated email ID is counted twice.
                return String.Format(Resources.UI.AIAssistant.AIToolsMoveEmailsApprovalSameAccountMarkdown,
                                     emails.Count,
                                     destinationFolder.DisplayPathWithoutRoot,
                                     destinationFolder.Account.Configuration.AccountName);
            }
            else
            {
                return String.Format(Resources.UI.AIAssistant.AIToolsMoveEmailsApprovalDifferentAccountMarkdown,
                                     emails.Count,
                                     sourceAccount.Configuration.AccountName,
                                     destinationFolder.DisplayPathWithoutRoot,
                                     destinationFolder.Account.Configuration.AccountName);
            }
        }
        else
        {
            return String.Format(Resources.UI.AIAssistant.AIToolsMoveEmailsApprovalSameAccountMarkdown,
                                 emails.Count,
                                 destinationFolder.DisplayPathWithoutRoot,
                                 destinationFolder.Account.Configuration.AccountName);
        }
    }

    /// <summary>
    /// Tool that moves each conversation's mails into the destination folder, one conversation at a
    /// time in input order, and requires approval. It runs immediately when called, since it is not
    /// an iterator.
    /// </summary>
    [AIFunction]
    [ApprovalRequired]
    [McpServerTool(
        UseStructuredContent = true,
        Destructive = true,
        ReadOnly = false,
        Title = "Move conversations")]
    [Description("Moves specific conversations and their emails from one or more accounts to a destination folder. For each source account, if the destination folder belongs to that same account, the conversations retain their IDs and only their emails are moved. If the destination folder belongs to a different account, the conversations and their emails are recreated there with new IDs containing the destination account.")]
    [McpLocalizedTitle(nameof(MCP.MoveConversationsTitle))]
    [McpLocalizedUserDescription(nameof(MCP.MoveConversationsUserDescription))]
    private static void MoveConversations([Inject()] ValidationUtils utils,
                                          CancellationToken cancellationToken,
                                          [Description("The unique identifiers of the conversations to move.")] string[] conversationIds,
                                          [Description("The folder ID of the destination folder where the conversations should be moved. The destination folder can belong to the same account or a different account.")] string destinationFolderId)
    {
        var destinationFolder = utils.GetFolderFromId(destinationFolderId);

        // One try covers all conversations. A failure stops the remaining ones, while
        // conversations already processed stay moved.
        try
        {
            foreach (var conversationId in conversationIds)
            {
                var conversation = utils.GetConversationFromId(conversationId);

                // Uses the same filtered-view lookup as CopyConversations, collecting the
                // conversation's mails into a list before they are moved.
                var mailItems = conversation
                    .Folder.CreateFilteredFolder(new ConversationIdQuery(conversation.ConversationId), recursiveFilter: false)
                    .MailItems.ToList();

                // Moves are issued per folder group through that folder's MailItems, rather than
                // through an account-wide view as in MoveEmails.
                mailItems.ForEachFolder((f, items) => { f.MailItems.MoveRange(items, destinationFolder, cancellationToken); });
            }
        }
        catch (OperationException ex)
        {
            throw utils.CreateException(ex.Message, ex);
        }
    }

    /// <summary>
    /// Uses the same template choice as MoveEmailsApprovalDescription, but with the conversation
    /// texts and counting conversations instead of emails.
    /// </summary>
    private static string MoveConversationsApprovalDescription([Inject()] ValidationUtils utils,
                                                               CancellationToken cancellationToken,
                                                               string[] conversationIds,
                                                               string destinationFolderId)
    {
        var conversations = conversationIds.Select(utils.GetConversationFromId).ToList();
        var destinationFolder = utils.GetFolderFromId(destinationFolderId);

        var distinctSourceAccounts = conversations
            .Select(item => item.Folder.Account)
            .Distinct()
            .ToList();

        // Empty input gives a distinct count of 0 and takes the final else with a count of 0.
        if (distinctSourceAccounts.Count == 1)
        {
            var sourceAccount = conversations.First().Folder.Account;

            if (sourceAccount == destinationFolder.Account)
            {
                return String.Format(Resources.UI.AIAssistant.AIToolsMoveConversationsApprovalSameAccountMarkdown,
                                     conversations.Count,
                                     destinationFolder.DisplayPathWithoutRoot,
                                     destinationFolder.Account.Configuration.AccountName);
            }
            else
            {
                return String.Format(Resources.UI.AIAssistant.AIToolsMoveConversationsApprovalDifferentAccountMarkdown,
                                     conversations.Count,
                                     sourceAccount.Configuration.AccountName,
                                     destinationFolder.DisplayPathWithoutRoot,
                                     destinationFolder.Account.Configuration.AccountName);
            }
        }
        else
        {
            return String.Format(Resources.UI.AIAssistant.AIToolsMoveConversationsApprovalSameAccountMarkdown,
                                 conversations.Count,
                                 destinationFolder.DisplayPathWithoutRoot,
                                 destinationFolder.Account.Configuration.AccountName);
        }
    }

    /// <summary>
    /// Builds an aggregated view over the given folders through the program's account manager. It
    /// is wrapped in a filtered provider only when a query is given; a null query returns the
    /// unfiltered aggregate.
    /// </summary>
    private static IViewProvider GetViewProvider(QueryCondition? query, IEnumerable<Folder> folders)
    {
        var queryable = new AggregatedViewProvider(Program.AccountManager, folders);

        return query is not null ? queryable.CreateFilteredViewProvider(query) : queryable;
    }

    /// <summary>
    /// Turns email sort parameters into storage sort keys, keeping their priority order. Null means
    /// the default of newest received first, while an empty list means no sort keys at all.
    /// Example: Subject ascending then Size descending gives two keys in that order.
    /// </summary>
    private static SortField[] GetSortFields(ValidationUtils utils, IReadOnlyList<EmailSearchSortParameter>? sortBy)
    {
        if (sortBy is null)
        {
            return [GetSort(utils, EmailSearchSortBy.ReceivedDate, SortField.SortOrder.Descending)];
        }

        if (sortBy.Count == 0)
        {
            return Array.Empty<SortField>();
        }

        // Duplicates are checked on the requested enum value. Aliases such as ReceivedDate and
        // DeliveryDate therefore both pass, though they map to the same storage key.
        var seenFields = new HashSet<EmailSearchSortBy>();
        var result = new SortField[sortBy.Count];

        for (int i = 0; i < sortBy.Count; i++)
        {
            var sortField = sortBy[i];

            // A null entry is rejected before the duplicate check reads its Field.
            if (sortField is null)
            {
                throw utils.CreateException("Each sort_by item must be a non-null object with a field and optional order.");
            }

            if (!seenFields.Add(sortField.Field))
            {
                throw utils.CreateException($"Email sort field `{sortField.Field}` was specified more than once. Specify each sort field only once.");
            }

            result[i] = GetSort(utils, sortField.Field, sortField.Order);
        }

        return result;
    }

    /// <summary>
    /// Conversation counterpart of the email overload, with the same rules for null, empty, null
    /// entries and duplicates.
    /// </summary>
    private static SortField[] GetSortFields(ValidationUtils utils, IReadOnlyList<ConversationSearchSortParameter>? sortBy)
    {
        if (sortBy is null)
        {
            return [GetSort(utils, ConversationSearchSortBy.ReceivedDate, SortField.SortOrder.Descending)];
        }

        if (sortBy.Count == 0)
        {
            return Array.Empty<SortField>();
        }

        // Here too, ReceivedDate and DeliveredDate are distinct values that both pass this check.
        var seenFields = new HashSet<ConversationSearchSortBy>();
        var result = new SortField[sortBy.Count];

        for (int i = 0; i < sortBy.Count; i++)
        {
            var sortField = sortBy[i];

            if (sortField is null)
            {
                throw utils.CreateException("Each sort_by item must be a non-null object with a field and optional order.");
            }

            if (!seenFields.Add(sortField.Field))
            {
                throw utils.CreateException($"Conversation sort field `{sortField.Field}` was specified more than once. Specify each sort field only once.");
            }

            result[i] = GetSort(utils, sortField.Field, sortField.Order);
        }

        return result;
    }

    /// <summary>
    /// The storage sort key of an email sort field in the given direction. Delivery date sorts by the
    /// received date and sent date by the origination (Date header) date, the only stored dates.
    /// </summary>
    private static SortField GetSort(ValidationUtils utils, EmailSearchSortBy sortBy, SortField.SortOrder order)
    {
        // Aliases share one storage key. The category key is built with the category-name
        // localizer. Any value without an arm, including an undefined number cast to the enum,
        // reaches the discard arm and throws through utils.
        SortField field = sortBy switch
        {
            EmailSearchSortBy.ReceivedDate or EmailSearchSortBy.DeliveryDate => MailSort.ReceivedDate,
            EmailSearchSortBy.SentDate or EmailSearchSortBy.OriginationDate => MailSort.OriginationDate,
            EmailSearchSortBy.Subject => MailSort.Subject,
            EmailSearchSortBy.From => MailSort.From,
            EmailSearchSortBy.To => MailSort.To,
            EmailSearchSortBy.Importance => MailSort.Importance,
            EmailSearchSortBy.IsFlagged => MailSort.Flagged,
            EmailSearchSortBy.HasAttachments => MailSort.HasAttachments,
            EmailSearchSortBy.IsSigned => MailSort.IsSigned,
            EmailSearchSortBy.IsEncrypted => MailSort.IsEncrypted,
            // The key is (flags & read) = 0, so it is true for unread mail.
            EmailSearchSortBy.IsUnread => MailSort.HasBeenRead,
            EmailSearchSortBy.IsPinned => MailSort.Pinned,
            EmailSearchSortBy.Size => MailSort.Size,
            EmailSearchSortBy.IsSnoozed => MailSort.ShowAfterDate,
            EmailSearchSortBy.HasTrackingPixel => MailSort.TrackingPixel,
            EmailSearchSortBy.HasNotes => MailSort.Notes,
            EmailSearchSortBy.Preview => MailSort.Preview,
            EmailSearchSortBy.Category => MailSort.GetCategorySort(global::RenriVel.UI.Categories.CommonOperations.LocalizeCategoryName),
            _ => throw utils.CreateException($"Email sort field `{sortBy}` is not supported.")
        };
        // The direction is applied only after the key is chosen, so two aliases sort identically
        // for a given order.
        return field.WithDirection(order);
    }

    /// <summary>
    /// The storage sort key of a conversation sort field in the given direction; delivered and sent
    /// dates sort by the received and origination dates.
    /// </summary>
    private static SortField GetSort(ValidationUtils utils, ConversationSearchSortBy sortBy, SortField.SortOrder order)
    {
        // ReceivedDate and DeliveredDate share a key, and IsPinned maps to the pinned-messages
        // key. The category key gets the same localizer as in the email overload, and unmatched
        // values throw through utils.
        SortField field = sortBy switch
        {
            ConversationSearchSortBy.ReceivedDate or ConversationSearchSortBy.DeliveredDate => ConversationSort.ReceivedDate,
            ConversationSearchSortBy.SentDate => ConversationSort.OriginationDate,
            ConversationSearchSortBy.Subject => ConversationSort.Subject,
            ConversationSearchSortBy.Senders => ConversationSort.Senders,
            ConversationSearchSortBy.Recipients => ConversationSort.Recipients,
            ConversationSearchSortBy.MessageCount => ConversationSort.MessageCount,
            ConversationSearchSortBy.IsFlagged => ConversationSort.IsFlagged,
            ConversationSearchSortBy.HasAttachments => ConversationSort.HasAttachments,
            ConversationSearchSortBy.HasSignedMessages => ConversationSort.HasSignedMessages,
            ConversationSearchSortBy.HasEncryptedMessages => ConversationSort.HasEncryptedMessages,
            ConversationSearchSortBy.IsPinned => ConversationSort.HasPinnedMessages,
            ConversationSearchSortBy.IsUnread => ConversationSort.IsUnread,
            ConversationSearchSortBy.IsSnoozed => ConversationSort.ShowAfterDate,
            ConversationSearchSortBy.HasMessagesWithTrackingPixel => ConversationSort.HasTrackingPixelMessages,
            ConversationSearchSortBy.HasNotes => ConversationSort.Notes,
            ConversationSearchSortBy.Preview => ConversationSort.Preview,
            ConversationSearchSortBy.Category => ConversationSort.GetCategorySort(global::RenriVel.UI.Categories.CommonOperations.LocalizeCategoryName),
            _ => throw utils.CreateException($"Conversation sort field `{sortBy}` is not supported.")
        };
        // Applies the requested direction to the chosen key, as the email overload does.
        return field.WithDirection(order);
    }
}
