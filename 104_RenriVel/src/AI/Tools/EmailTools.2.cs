/*
 * Exposes email operations to an AI and MCP tool layer. The operations assign a conversation ID to
 * new mail, queue a message for sending or save it as a draft, list accounts with their addresses,
 * search emails and conversations, return conversation data, read message bodies in a chosen form,
 * and merge sorted conversation streams. The search tools share one path: validate the location,
 * resolve the folders and group them by account, and combine a folder-ID restriction with the
 * caller's optional query. They then run that query against each account's repository and map the
 * hits to account-qualified ID DTOs. Because the search and data tools are iterators, none of
 * their validation runs until the caller starts enumerating.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.AppLinks;
using RenriVel.Attachments;
using RenriVel.Common.UI;
using RenriVel.Contact;
using RenriVel.HtmlOperations;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.MCP;
using RenriVel.Protocols;
using RenriVel.Protocols.Imap;
using RenriVel.Settings;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Streams;
using RenriVel.UI;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using ModelContextProtocol.Server;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace RenriVel.AI.Tools;

using MCP = RenriVel.Resources.MCP;

internal static partial class EmailTools
{
    /// <summary>
    /// Reuses the original mail's conversation ID string only when both base subjects compare
    /// equal, as computed by StructuredSubject. Otherwise it starts a new conversation with a fresh
    /// GUID string. A null originalMail always gets a new GUID.
    /// </summary>
    private static Storage.Mail.ConversationId GetConversationId(MailItem originalMail, string subject)
    {
        // When originalMail is null this is null and the condition short-circuits, so
        // originalMail.Envelope below is only read for a non-null mail.
        var conversationId = originalMail?.DataObject.ConversationId;
        if (conversationId?.Id != null &&
            new StructuredSubject(originalMail.Envelope.Subject).BaseSubject == new StructuredSubject(subject).BaseSubject)
        {
            // The kind is reset to Undefined even if the original conversation had another kind;
            // only the ID string is carried over.
            return new Storage.Mail.ConversationId(conversationId.Id, ConversationKind.Undefined);
        }

        // A new random ID means the message is not linked to any existing conversation.
        return new Storage.Mail.ConversationId(Guid.NewGuid().ToString(), ConversationKind.Undefined);
    }

    /// <summary>
    /// Either queues the item in the outbox and triggers sending, or saves it to the Draft folder
    /// and opens a compose window. Sending needs sendImmediately plus both a mail account and an
    /// outbox folder. If either is missing, the item silently becomes a draft even when
    /// sendImmediately is true.
    /// </summary>
    private static async Task StoreOrSendAsync(ValidationUtils utils, CreateEmailContext context,
        MailItem mailItem, bool sendImmediately, CancellationToken cancellationToken)
    {
        // Only InvalidOperationException, OperationException and IOException are rewrapped through
        // utils.CreateException; any other exception propagates unchanged.
        try
        {
            // The send path starts here: the item is re-flagged as sent, stored in the outbox and
            // handed to the account's sender.
            if (sendImmediately && context.MailAccount != null && context.OutboxFolder != null)
            {
                // Only a scheduled item, whose SendAfter is later than MinValue, gets its time
                // recomputed with the SendImmediately option. An unscheduled item keeps its value.
                if (mailItem.SendAfter > DateTime.MinValue)
                    mailItem.UpdateSendAfter(CalculateSendingTime(SendLaterOption.SendImmediately, draft: false));

                // The Draft flag must be cleared before the item goes to the outbox so that it is
                // not stored as a draft.
                mailItem.Flags &= ~MailFlags.Draft;
                mailItem.Flags |= MailFlags.Incoming | MailFlags.Sent;
                // When the account is configured not to keep sent copies, the item is marked so
                // that it stays out of the Sent folder.
                if (!context.MailAccount.MailConfiguration.SaveToSent)
                    mailItem.Flags |= MailFlags.DontMoveToSent;

                // The item is added to the outbox before Send is called, so it is already queued
                // when sending starts.
                context.OutboxFolder.MailItems.Add(mailItem, cancellationToken);
                context.MailAccount.Send();

                // The original message is marked only for Reply and Forward; any other reply type
                // leaves it untouched. The dates are stored in UTC.
                if (context.OriginalMail != null)
                {
                    if (context.Type == EmailReplyType.Reply)
                    {
                        context.OriginalMail.Flags |= MailFlags.RepliedTo;
                        context.OriginalMail.ReplyDate = DateTime.UtcNow;
                    }
                    else if (context.Type == EmailReplyType.Forward)
                    {
                        context.OriginalMail.Flags |= MailFlags.Forwarded;
                        context.OriginalMail.ForwardDate = DateTime.UtcNow;
                    }
                }

                // The sent notification is posted to the UI thread without waiting. Its
                // SendingTime uses local time, unlike the UTC dates above.
                Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () =>
                {
                    UIUtils.OnMessagesSent(UIUtils.FindMainForm(), new UIUtils.MessagesSentEventArgs
                    {
                        Messages = [mailItem],
                        SendingTime = DateTime.Now
                    });
                });
            }
            else
            {
                // The draft path is taken when sending was not requested or the account has no
                // outbox.
                mailItem.Flags |= MailFlags.Incoming | MailFlags.Draft;
                // This holds the Draft special folder, not an account. If the account has no such
                // folder, the call fails with a tool error naming the account ID.
                var account = context.Account.GetSpecialFolder(SpecialFolderType.Draft, true)
                    ?? throw utils.CreateException($"Account '{context.AccountId}' does not have a `{(nameof(SpecialFolderType.Draft))}` folder.");

                account.MailItems.Add(mailItem, cancellationToken);
                // Unlike the send path, this awaits the UI call, so failures inside it, such as a
                // null compose window, reach the caller. A form that was disposed during creation
                // is not restored.
                await Marshalling.SafeInvokeAsync(Marshalling.InvokeForm, async () =>
                {
                    var form = await formSendMail.CreateDraftAsync(mailItem, null, true) ?? throw utils.CreateException("Failed to create compose window.");
                    if (!form.IsDisposed)
                        form.Restore();
                });
            }
        }
        catch (Exception ex) when (ex is InvalidOperationException || ex is Storage.Application.OperationException || ex is IOException)
        {
            // The original exception is kept as the inner exception, so its stack stays available.
            throw utils.CreateException(ex.Message, ex);
        }
    }

    /// <summary>
    /// True only when the branding includes the EmSignature feature and the user setting to attach
    /// it is also on.
    /// </summary>
    private static bool AppendEmSignature => BrandingUtils.Features.HasFlag(ApplicationFeatures.EmSignature) && Program.Settings.AttachEmSignature;

    /// <summary>
    /// Passes the global application settings so that the send-later rules come from the current
    /// configuration.
    /// </summary>
    private static DateTime CalculateSendingTime(SendLaterOption sendLaterSelectedOption, bool draft)
        => BaseCommonOperations.CalculateSendingTime(Program.Settings, sendLaterSelectedOption, draft);

    [AIFunction, McpServerTool(UseStructuredContent = true, Destructive = false, ReadOnly = true, Title = "List email accounts"),
        Description("Lists available email accounts, their sending capabilities and known sender aliases. To send using an alias, pass the sending account's ID and the desired From address to `CreateEmail`. An alias does not require a separate account. Known aliases are suggested choices, not a whitelist; user-requested From addresses do not need to be configured as aliases."),
        McpLocalizedTitle(nameof(MCP.ListEmailAccountsTitle)),
        McpLocalizedUserDescription(nameof(MCP.ListEmailAccountsUserDescription))]
    private static IEnumerable<EmailAccountDto> ListEmailAccounts([Inject] ValidationUtils utils)
    {
        // In MCP mode, accounts are dropped only when their per-account MCP setting is off; the
        // default for an account with no setting is enabled.
        var accounts = utils.GetValidEmailAccounts();
        if (utils.IsMcp)
            accounts = accounts.Where(account => Program.Settings.GetMcpAccountEnabled(account.Configuration.ConfigurationUID, true));

        // The projection is lazy, so each DTO is built, and its addresses are read, only when the
        // caller enumerates it.
        return accounts.Select(account =>
        {
            // This is the MailAccount this account is bound to, if any. An account that is itself
            // a MailAccount but not bindable yields null here, so its CanSend is reported as
            // false.
            var mailAccount = (account as IBindableAccount)?.BindingAccount as MailAccount;
            var (primaryEmailAddress, additionalEmailAddresses) = GetEmailAccountAddresses(account);
            bool canSend = mailAccount?.CanSend ?? false;
            // A parent is reported only for a non-MailAccount whose binding is not a MailAccount;
            // its binding account then becomes the ParentAccountId.
            IBindingAccount parentAccount = mailAccount == null && account is not MailAccount ? (account as IBindableAccount)?.BindingAccount : null;
            string accountId = ItemIdUtils.GetAccountId(account);
            return new EmailAccountDto
            {
                Id = accountId,
                Url = ItemIdUtils.GetUrlForItemId(accountId),
                ParentAccountId = parentAccount != null ? ItemIdUtils.GetAccountId((IAccount)parentAccount) : null,
                Name = account.Configuration.AccountName,
                EmailAddress = primaryEmailAddress,
                CanSend = canSend,
                Aliases = additionalEmailAddresses,
                IsOnline = account.IsOnline
            };
        });
    }

    /// <summary>
    /// Collects addresses from the account's identities, or failing that from the bound mail
    /// account, drops invalid ones and adds IMAP shared owners. It then splits the result into a
    /// primary address and a distinct list of the rest. For example, a configured primary a@x,
    /// identities [a@x, b@x] and a shared owner c@x give ("a@x", ["b@x", "c@x"]).
    /// </summary>
    internal static (string EmailAddress, string[] Aliases) GetEmailAccountAddresses(IAccount account)
    {
        var mailAccount = account as MailAccount ?? (account as IBindableAccount)?.BindingAccount as MailAccount;
        // Identities take precedence over MailAddresses. With neither source the list stays null
        // until a shared owner creates it.
        var allAddresses = ((account as IMailIdentityAccount)?.Identities ?? (mailAccount != null ? mailAccount.MailAddresses : null))
            ?.Where(address => !address.EqualAddress(MailAddress.Invalid)).ToList();

        // Only the first IMAP sub-account of the mail account supplies shared owners.
        var imapAccount = mailAccount?.Accounts.OfType<ImapAccount>().FirstOrDefault();
        if (imapAccount != null)
        {
            // A null SharedOwners list is treated as empty. Blank entries and entries that parse
            // to the invalid address are skipped.
            foreach (string sharedOwner in imapAccount.IMAPConfiguration.SharedOwners ?? [])
            {
                if (!string.IsNullOrWhiteSpace(sharedOwner))
                {
                    var sharedOwnerAddress = MailAddress.Create(sharedOwner);
                    if (!sharedOwnerAddress.EqualAddress(MailAddress.Invalid))
                        (allAddresses ??= []).Add(sharedOwnerAddress);
                }
            }
        }

        // The configured address wins. When it is missing or invalid, the first collected address
        // becomes the primary instead.
        var primaryAddress = mailAccount?.MailConfiguration.EmailAddress;
        if (primaryAddress == null || primaryAddress.EqualAddress(MailAddress.Invalid))
            primaryAddress = allAddresses?.FirstOrDefault();

        // The primary is removed with Equals, while invalid addresses were filtered with
        // EqualAddress. With no collected addresses, Aliases is null rather than empty.
        var additionalAddresses = allAddresses?.Where(address => !address.Equals(primaryAddress))
            .Distinct()
            .Select(address => address.ToEncodedString())
            .ToArray();

        return (primaryAddress?.ToEncodedString(), additionalAddresses);
    }

    [AIFunction, McpServerTool(UseStructuredContent = true, Destructive = false, ReadOnly = true, Title = "Search emails"),
        Description("Searches for emails in the selected accounts or folders and returns matching email and conversation IDs with their locations. The IDs include the source account and can be used directly in other email tools. When searching in more than one folder, each result includes the ID of the folder that contains it. Account IDs may also be included as additional result metadata."),
        McpLocalizedTitle(nameof(MCP.SearchEmailsTitle)),
        McpLocalizedUserDescription(nameof(MCP.SearchEmailsUserDescription))]
    private static IEnumerable<EmailSearchResultDto> SearchEmails(
        [Inject] ValidationUtils utils,
        CancellationToken cancellationToken,
        [Description("Defines which accounts or folders should be searched. Specify either folder IDs or account IDs; when neither is specified, all available folders are searched.")] EmailSearchLocationDto location,
        [Description("Optional query condition used to filter matching emails. A complete nested email search condition. Use exactly one of \"properties\", \"and\", \"or\", or \"not\". \"properties\" is a leaf filter object evaluated against an individual email; \"and\" and \"or\" contain non-empty arrays of complete nested conditions; and \"not\" contains one complete nested condition. Every nested condition may use these same shapes again. When used by a conversation search, a conversation matches when at least one of its emails matches this condition. Example: {\"or\":[{\"properties\":{\"flagged\":true}},{\"not\":{\"properties\":{\"pinned\":true}}}]} Multiple properties in a properties object are combined as logical AND conditions. For example: {\"and\":[{\"properties\":{\"subject_contains\":\"invoice\"}},{\"not\":{\"properties\":{\"unread\":true}}}]}")] EmailSearchQueryDto query = null,
        [Description("Optional ordered list of sort criteria. The first criterion is the primary sort and later criteria break ties. Each criterion specifies a field and optional `Ascending` or `Descending` order, defaulting to `Descending`. If omitted, results are sorted by `ReceivedDate` `Descending`. An empty array leaves the results unordered.")] EmailSearchSortParameter[] sortBy = null,
        [Description("The maximum number of results to return.")] int limit = 10,
        [Description("The number of results to skip before returning matches.")] int offset = 0)
    {
        // Rejects a location that names both folders and accounts, then checks each listed ID
        // string.
        void ValidateLocation(EmailSearchLocationDto location)
        {
            if (location.FolderIds != null && location.AccountIds != null)
                throw utils.CreateException("Specify either folder_ids or account_ids, not both.");

            ValidateStringArrayItems(utils, location.FolderIds, "folder_ids", false);
            ValidateStringArrayItems(utils, location.AccountIds, "account_ids", false);
        }

        // This runs on the first MoveNext of the returned sequence, not at call time, because the
        // method is an iterator.
        ValidateLocation(location);

        // Explicit folder IDs take priority over account IDs. With neither, every account and
        // folder is used, with false passed where the conversation search passes true.
        var (folders, foldersPerAccount) =
            location.FolderIds != null ? GetAccountsAndFoldersFromFolderIds(utils, location.FolderIds) :
            location.AccountIds != null ? GetAccountsAndFoldersFromAccountIds(utils, location.AccountIds) :
            utils.GetAllAccountsAndFolders(false);

        // A single folder-ID condition holds the folders of all accounts. It is applied to each
        // account's repository in turn.
        var ids = folders.Select(f => f.dataObject.Oid).ToList();
        var orderBy = new OrderModifier(GetSortFields(utils, sortBy));

        // The folder restriction and the caller's query, converted by ToQuery, must both match.
        var queryConditions = BooleanQuery.MatchAll(
            new FolderIdQuery(ids),
            query?.ToQuery(utils)
        );

        foreach (var account in foldersPerAccount)
        {
            // Maps this account's folder Oids to names. It serves both the multi-account filter
            // and the name-based folder IDs built below.
            var folderNamesById = account.Value.ToDictionary(f => f.dataObject.Oid, f => f.Name);

            List<(RenriVel.Storage.Mail.Data.IMailRepositoryItem, Folder)> results;
            // With one account, the repository fetches offset + limit rows and skips offset. For
            // example, offset 20 and limit 10 fetch 30 and return rows 21–30. Rows whose folder is
            // missing from the cache are dropped, so fewer than limit may come back.
            if (foldersPerAccount.Count == 1)
            {
                results = account.Key.ItemRepositories.MailRepository
                    .Find(queryConditions, orderBy, offset + limit).Skip(offset)
                    .Select(m => (m, account.Key.FolderCache.GetFolder(m.FolderId)))
                    .Where(m => m.Item2 != null)
                    .ToList();
            }
            else
            {
                // With several accounts, the paging goes through AggregateResults using this
                // account's own folders as a filter. Limit and offset are applied per account, so
                // the total can reach limit times the number of accounts.
                results = utils.AggregateResults(i =>
                    account.Key.ItemRepositories.MailRepository
                        .Find(queryConditions, orderBy, i)
                        .Where(m => folderNamesById.ContainsKey(m.FolderId))
                        .Select(m => (m, account.Key.FolderCache.GetFolder(m.FolderId))),
                    limit,
                    offset);
            }

            // The account ID is computed once, on this account's first result.
            string accountId = null;
            foreach (var result in results)
            {
                // Cancellation is checked before each yielded result, not inside the repository
                // query.
                cancellationToken.ThrowIfCancellationRequested();
                accountId ??= ItemIdUtils.GetAccountId(account.Key);
                string emailId = ItemIdUtils.GetEmailId(accountId, result.Item1.Oid);

                // AccountId is left out only when a single account was searched and it equals the
                // first requested account ID. FileAs names the source account in the remaining
                // single-account cases, including a search with no account IDs. FolderId comes
                // from the folder object for one account, and from the account ID plus folder name
                // otherwise.
                yield return new EmailSearchResultDto
                {
                    EmailId = emailId,
                    AccountId = foldersPerAccount.Count == 1 && string.Equals(location.AccountIds?[0], accountId, StringComparison.Ordinal) ? null : accountId,
                    FolderId = foldersPerAccount.Count == 1
                        ? ItemIdUtils.GetFolderId(result.Item2)
                        : ItemIdUtils.GetFolderId(accountId, folderNamesById[result.Item1.FolderId]),
                    Url = ItemIdUtils.GetUrlForItemId(emailId),
                    FileAs = foldersPerAccount.Count == 1 && !string.Equals(location.AccountIds?[0], accountId, StringComparison.Ordinal)
                        ? $"From {((IAccount)account.Key).Configuration.AccountName}"
                        : null
                };
            }
        }
    }

    [AIFunction, McpServerTool(UseStructuredContent = true, Destructive = false, ReadOnly = true, Title = "Search emails in conversation"),
        Description("Searches for emails within a specific conversation and returns the matching message IDs and locations."),
        McpLocalizedTitle(nameof(MCP.SearchEmailsInConversationTitle)),
        McpLocalizedUserDescription(nameof(MCP.SearchEmailsInConversationUserDescription))]
    private static IEnumerable<EmailSearchInConversationResultDto> SearchEmailsInConversation(
        [Inject] ValidationUtils utils,
        CancellationToken cancellationToken,
        [Description("The unique identifier of the conversation to search within.")] string conversationId,
        [Description("Optional list of folderIds to limit the search to specific folders within the account.")] string[] folderIds = null,
        [Description("Optional query condition used to filter matching emails. A complete nested email search condition. Use exactly one of \"properties\", \"and\", \"or\", or \"not\". \"properties\" is a leaf filter object evaluated against an individual email; \"and\" and \"or\" contain non-empty arrays of complete nested conditions; and \"not\" contains one complete nested condition. Every nested condition may use these same shapes again. When used by a conversation search, a conversation matches when at least one of its emails matches this condition. Example: {\"or\":[{\"properties\":{\"flagged\":true}},{\"not\":{\"properties\":{\"pinned\":true}}}]} Multiple properties in a properties object are combined as logical AND conditions. For example: {\"and\":[{\"properties\":{\"subject_contains\":\"invoice\"}},{\"not\":{\"properties\":{\"unread\":true}}}]}")] EmailSearchQueryDto query = null,
        [Description("Optional ordered list of sort criteria. The first criterion is the primary sort and later criteria break ties. Each criterion specifies a field and optional `Ascending` or `Descending` order, defaulting to `Descending`. If omitted, results are sorted by `ReceivedDate` `Descending`. An empty array leaves the results unordered.")] EmailSearchSortParameter[] sortBy = null,
        [Description("The maximum number of results to return.")] int limit = 10,
        [Description("The number of results to skip before returning matches.")] int offset = 0)
    {
        // An empty or null folder list is allowed and means no folder restriction.
        ValidateStringArrayItems(utils, folderIds, "folder_ids", false);

        // The conversation's own folder fixes the account. Every folder filter must belong to that
        // same account or the call fails.
        var conversation = utils.GetConversationFromId(conversationId);
        var account = conversation.Folder.Account;

        QueryCondition folderConditions = null;
        if (folderIds != null && folderIds.Length > 0)
        {
            var folderIdList = new List<ulong>();
            foreach (string id in folderIds)
            {
                var folder = utils.GetFolderFromId(id);
                if (folder.Account != account)
                    throw utils.CreateException($"Folder with id '{id}' does not belong to account '{account.Configuration.AccountName}'. Use ListEmailFolders for that account and then retry with a valid folder ID.");

                folderIdList.Add(folder.dataObject.Oid);
            }
            folderConditions = new FolderIdQuery(folderIdList);
        }

        // Unlike the general email search, this query also excludes deleted items and pins the
        // conversation ID.
        var queryConditions = BooleanQuery.MatchAll(
            new NotDeletedQuery(),
            folderConditions,
            new ConversationIdQuery(conversation.ConversationId),
            query?.ToQuery(utils)
        );

        // The repository is queried without a row cap and paging is applied afterwards. Items in
        // uncached folders are skipped after Take, so fewer than limit results can be returned.
        foreach (var item in account.ItemRepositories.MailRepository.Find(queryConditions, new OrderModifier(GetSortFields(utils, sortBy))).Skip(offset).Take(limit))
        {
            var folder = account.FolderCache.GetFolder(item.FolderId);
            if (folder == null) continue;

            // The email ID is built directly from the configuration UID, not through
            // ItemIdUtils.GetAccountId.
            string emailId = ItemIdUtils.GetEmailId(account.Configuration.ConfigurationUID, item.Oid);
            yield return new EmailSearchInConversationResultDto
            {
                EmailId = emailId,
                FolderId = ItemIdUtils.GetFolderId(folder),
                Url = ItemIdUtils.GetUrlForItemId(emailId)
            };
        }
    }

    [AIFunction, McpServerTool(UseStructuredContent = true, Destructive = false, ReadOnly = true, Title = "Search conversations"),
        Description("Searches for email conversations in the selected accounts or folders and returns matching conversation IDs with their locations. The IDs include the source account and can be used directly in other email tools. Account IDs may also be included as additional result metadata."),
        McpLocalizedTitle(nameof(MCP.SearchConversationsTitle)),
        McpLocalizedUserDescription(nameof(MCP.SearchConversationsUserDescription))]
    private static IEnumerable<ConversationSearchResultDto> SearchEmailConversations(
        [Inject] ValidationUtils utils,
        CancellationToken cancellationToken,
        [Description("Defines which accounts or folders should be searched. Specify either folder IDs or account IDs; when neither is specified, all available folders are searched.")] EmailSearchLocationDto location,
        [Description("Optional query condition used to select matching conversations by evaluating their individual emails. A conversation is returned when at least one of its emails matches this condition. A complete nested email search condition. Use exactly one of \"properties\", \"and\", \"or\", or \"not\". \"properties\" is a leaf filter object evaluated against an individual email; \"and\" and \"or\" contain non-empty arrays of complete nested conditions; and \"not\" contains one complete nested condition. Every nested condition may use these same shapes again. When used by a conversation search, a conversation matches when at least one of its emails matches this condition. Example: {\"or\":[{\"properties\":{\"flagged\":true}},{\"not\":{\"properties\":{\"pinned\":true}}}]} Multiple properties in a properties object are combined as logical AND conditions. For example: {\"and\":[{\"properties\":{\"subject_contains\":\"invoice\"}},{\"not\":{\"properties\":{\"unread\":true}}}]}")] EmailSearchQueryDto query = null,
        [Description("Optional ordered list of sort criteria. The first criterion is the primary sort and later criteria break ties. Each criterion specifies a field and optional `Ascending` or `Descending` order, defaulting to `Descending`. If omitted, results are sorted by `ReceivedDate` `Descending`. An empty array leaves the results unordered.")] ConversationSearchSortParameter[] sortBy = null,
        [Description("The maximum number of results to return.")] int limit = 10,
        [Description("The number of results to skip before returning matches.")] int offset = 0)
    {
        void ValidateLocation(EmailSearchLocationDto location)
        {
            if (location.FolderIds != null && location.AccountIds != null)
                throw utils.CreateException("Specify either folder_ids or account_ids, not both.");

            ValidateStringArrayItems(utils, location.FolderIds, "folder_ids", false);
            ValidateStringArrayItems(utils, location.AccountIds, "account_ids", false);
        }

        ValidateLocation(location);

        // Resolves the location the same way as the email search, but passes true when all folders
        // are used.
        var (folders, foldersPerAccount) =
            location.FolderIds != null ? GetAccountsAndFoldersFromFolderIds(utils, location.FolderIds) :
            location.AccountIds != null ? GetAccountsAndFoldersFromAccountIds(utils, location.AccountIds) :
            utils.GetAllAccountsAndFolders(true);

        var ids = folders.Select(f => f.dataObject.Oid).ToList();
        var orderBy = new OrderModifier(GetSortFields(utils, sortBy));

        // The email-level query is wrapped so that a conversation matches when at least one of its
        // emails matches.
        var queryConditions = BooleanQuery.MatchAll(
            new FolderIdQuery(ids),
            query != null ? new ConversationExistsCondition(query.ToQuery(utils)) : null
        );

        // Each account yields its conversations already in sort order. The streams are merged into
        // one ordered stream, so offset and limit below apply across all accounts, unlike the
        // email search.
        var results = foldersPerAccount
            .Select(account => account.Key.ItemRepositories.ConversationRepository.Find(queryConditions, orderBy).Select(c => (c, account.Value)))
            .AppendParallelMerge(orderBy, cancellationToken);

        foreach (var result in results.Skip(offset).Take(limit))
        {
            // The account ID is taken from the first folder in the account's list. It is omitted
            // only when a single account was selected by account ID.
            string accountId = foldersPerAccount.Count > 1 || location.AccountIds == null ? ItemIdUtils.GetAccountId(result.Item2[0].Account) : null;
            // One result is produced per selected folder that contains the conversation. A
            // conversation found in both Inbox and Archive yields two rows, while offset and limit
            // count conversations, so more than limit rows can be returned.
            foreach (var item in result.Item2.Where(f => result.Item1.Folders.Contains(f.dataObject.Oid)).Select(f => new ConversationItem(f, result.Item1)))
            {
                string conversationItemId = ItemIdUtils.GetConversationItemId(accountId, result.Item1.ConversationId.Id, item.Folder.dataObject.Oid);
                yield return new ConversationSearchResultDto
                {
                    ConversationItemId = conversationItemId,
                    ConversationId = ItemIdUtils.GetConversationId(accountId, result.Item1.ConversationId.Id),
                    AccountId = foldersPerAccount.Count > 1 || location.AccountIds == null ? null : accountId,
                    FolderId = foldersPerAccount.Count > 1 ? ItemIdUtils.GetFolderId(accountId, item.Folder.Name) : ItemIdUtils.GetFolderId(item.Folder),
                    Url = ItemIdUtils.GetUrlForItemId(conversationItemId),
                    FileAs = foldersPerAccount.Count > 1 && location.FolderIds == null ? $"From {item.Folder.Account.Configuration.AccountName}" : null
                };
            }
        }
    }

    [AIFunction, McpServerTool(UseStructuredContent = true, Destructive = false, ReadOnly = true, Title = "Get conversation data"),
        Description("Gets the details of one or more email conversations, optionally including their emails and their account-qualified IDs ordered from newest to oldest. It returns no message bodies: to read the messages, pass the email IDs to get_email_data with include_body."),
        McpLocalizedTitle(nameof(MCP.GetConversationTitle)),
        McpLocalizedUserDescription(nameof(MCP.GetConversationUserDescription))]
    private static IEnumerable<ConversationDataDto> GetConversationData(
        [Inject] ValidationUtils utils,
        CancellationToken cancellationToken,
        [Description("The unique identifiers of the conversations.")] string[] conversationIds,
        [Description("Whether to include the recipients of messages in the conversation, fully encoded as per the RFC 5322 specification, in the result.")] bool includeRecipients = true,
        [Description("Whether to include the senders of messages in the conversation, fully encoded as per the RFC 5322 specification, in the result.")] bool includeSenders = true,
        [Description("Whether to include the subject in the result.")] bool includeSubject = true,
        [Description("Whether to include the tags of the conversation in the result.")] bool includeTags = true,
        [Description("Whether to include the preview text of the latest relevant message. A short excerpt for showing in a list: it can be cut off, empty, or generated unreliably. Never judge, summarize, or answer questions about the content from it; to read the content, get the email IDs and use get_email_data with include_body.")] bool includePreview = true,
        [Description("Whether to include the email IDs in the result.")] bool includeEmailIds = true,
        [Description("Optional parameter to only return email IDs for conversation's messages within a folder with the specified Id. This folder must be in the same account. Has effect only when includeEmailIds is true.")] string scopeEmailIdsToFolderId = null)
    {
        // An empty ID array is rejected before any lookup.
        if (conversationIds.Length == 0)
            throw utils.CreateException("At least one email ID must be specified.");

        // includeTags is not part of this check, so a call that asks only for tags is rejected.
        if (!includeRecipients && !includeSenders && !includeSubject && !includePreview && !includeEmailIds)
            throw utils.CreateException("At least one parameter to include in results must be set to true.");

        // The work is delegated to GetConversationsCore. The wrapper iterator makes both checks
        // above run on first enumeration.
        foreach (var conversation in GetConversationsCore(utils, conversationIds, includeEmailIds, scopeEmailIdsToFolderId,
            includeRecipients, includeSenders, includeSubject, includeTags, includePreview, cancellationToken))
        {
            yield return conversation;
        }
    }

    /// <summary>
    /// Reads the bodies selected by includeBody into at most three slots. Any value not handled by
    /// a case leaves all three null. Because of ConfigureAwait(false), the rest of the method may
    /// run off the caller's synchronization context.
    /// </summary>
    internal static async Task<(string PlainBody, string HtmlBody, string HtmlBodyAsPlaintext)> GetBodiesAsync(MailView view, IncludeBody includeBody, CancellationToken cancellationToken)
    {
        string plainBody = null;
        string htmlBody = null;
        string htmlBodyAsPlaintext = null;

        // Each case fills only its own slots.
        switch (includeBody)
        {
            case IncludeBody.Plain:
                plainBody = await view.ReadEmailTextAsync().ConfigureAwait(false);
                break;
            case IncludeBody.Html:
                htmlBody = await view.ReadEmailHtmlAsync().ConfigureAwait(false);
                break;
            case IncludeBody.PlainAndHtml:
                plainBody = await view.ReadEmailTextAsync().ConfigureAwait(false);
                htmlBody = await view.ReadEmailHtmlAsync().ConfigureAwait(false);
                break;
            // The HTML body is read only when the plain text is null; an empty plain string does
            // not trigger the fallback.
            case IncludeBody.PlainOrHtml:
                plainBody = await view.ReadEmailTextAsync().ConfigureAwait(false);
                if (plainBody == null)
                    htmlBody = await view.ReadEmailHtmlAsync().ConfigureAwait(false);
                break;
            case IncludeBody.HtmlAsPlaintext:
                htmlBodyAsPlaintext = await BaseCommonOperations.GetHtmlBodyAsPlainTextAsync(view, cancellationToken).ConfigureAwait(false);
                break;
            // This falls back like PlainOrHtml, but converts the HTML to plain text instead of
            // returning markup.
            case IncludeBody.PlainOrHtmlAsPlaintext:
                plainBody = await view.ReadEmailTextAsync().ConfigureAwait(false);
                if (plainBody == null)
                    htmlBodyAsPlaintext = await BaseCommonOperations.GetHtmlBodyAsPlainTextAsync(view, cancellationToken).ConfigureAwait(false);
                break;
            // Both modes let the best display information choose the part. Its last argument is
            // true only for HtmlOrPlain. A plain choice reads the text, and an HTML choice is
            // returned raw or converted to plain text depending on the mode.
            case IncludeBody.HtmlOrPlain:
            case IncludeBody.HtmlAsPlaintextOrPlain:
                var info = BaseCommonOperations.GetBestDisplayInformationWithoutStyles(view, false, includeBody == IncludeBody.HtmlOrPlain);
                if (info.IsPlain)
                    plainBody = await view.ReadEmailTextAsync().ConfigureAwait(false);
                else if (includeBody == IncludeBody.HtmlOrPlain)
                    htmlBody = await BaseCommonOperations.ReadAsStringAsync(info, cancellationToken).ConfigureAwait(false);
                else
                    htmlBodyAsPlaintext = await BaseCommonOperations.ConvertToPlainTextAsync(info, cancellationToken).ConfigureAwait(false);
                break;
        }

        return (plainBody, htmlBody, htmlBodyAsPlaintext);
    }

    /// <summary>
    /// The mail folders named by <paramref name="folderIds"/>, each validated, and the same folders
    /// grouped by their account.
    /// </summary>
    private static (List<Folder> Folders, Dictionary<IAccountWithFolder, List<Folder>> FoldersPerAccount) GetAccountsAndFoldersFromFolderIds(ValidationUtils utils, string[] folderIds)
    {
        // Duplicate IDs collapse to one folder, so a folder is not searched twice. The grouping
        // casts each folder's account to the folder-owning account type used as the key.
        var folders = folderIds.Select(id => utils.GetFolderFromId(id)).Distinct().ToList();
        return (folders, folders.GroupBy(f => (IAccountWithFolder)f.Account).ToDictionary(g => g.Key, g => g.ToList()));
    }

    /// <summary>
    /// Every mail folder of the accounts named by <paramref name="accountIds"/>, each account
    /// validated, and the same folders grouped by their account.
    /// </summary>
    private static (List<Folder> Folders, Dictionary<IAccountWithFolder, List<Folder>> FoldersPerAccount) GetAccountsAndFoldersFromAccountIds(ValidationUtils utils, string[] accountIds)
    {
        // Repeated account IDs are collapsed. Only folders whose type includes the Mail flag are
        // kept, and an account with none still appears, with an empty list.
        var foldersPerAccount = accountIds.Select(id => utils.ValidateAndGetEmailAccount(id)).Distinct()
            .ToDictionary(account => account, account => account.FolderCache.Folders.Where(f => f.Type.HasFlag(FolderType.Mail)).ToList());
        return (foldersPerAccount.Values.SelectMany(f => f).ToList(), foldersPerAccount);
    }

    /// <summary>
    /// Merges the accounts' conversation streams, each already in the order of
    /// <paramref name="order"/>, into one stream in that order. The conversations are compared by
    /// the values of their properties named like the sort fields; the first stream wins ties.
    /// </summary>
    private static IEnumerable<(IConversationRepositoryItem c, List<Folder> Value)> AppendParallelMerge(
        this IEnumerable<IEnumerable<(IConversationRepositoryItem c, List<Folder> Value)>> sources, OrderModifier order, CancellationToken cancellationToken)
    {
        // Looks up a public instance property whose name matches the field's first name, ignoring
        // case. A non-comparable collection value is joined into a comma-separated string; any
        // other non-comparable or missing value becomes null.
        static IComparable GetSortValue(IConversationRepositoryItem item, SortField field)
        {
            object value = item.GetType().GetProperty(field.Fields[0], System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase)?.GetValue(item);
            return value as IComparable ?? (value is System.Collections.IEnumerable list ? string.Join(",", list.Cast<object>()) : null);
        }

        // Fields are compared in order and the first non-zero result decides; each field's
        // CompareValues does the ordering.
        int Compare((IConversationRepositoryItem c, List<Folder> Value) x, (IConversationRepositoryItem c, List<Folder> Value) y)
        {
            foreach (var field in order.Fields)
            {
                int result = field.CompareValues(GetSortValue(x.c, field), GetSortValue(y.c, field));
                if (result != 0)
                    return result;
            }
            return 0;
        }

        // Every enumerator is created up front. The finally block disposes them all, including
        // when the consumer stops early or cancellation throws.
        var enumerators = sources.Select(source => source.GetEnumerator()).ToList();
        try
        {
            // Each stream is advanced once; empty streams are dropped here.
            var heads = enumerators.Where(e => e.MoveNext()).ToList();
            while (heads.Count > 0)
            {
                cancellationToken.ThrowIfCancellationRequested();
                // A linear scan over the current heads picks the smallest. Only a strictly smaller
                // head replaces it, so on equal keys the earlier stream wins. For example, heads A
                // and B with equal dates yield A first.
                var next = heads[0];
                foreach (var head in heads.Skip(1))
                {
                    if (Compare(head.Current, next.Current) < 0)
                        next = head;
                }
                // Only the stream just yielded from is advanced, and it leaves the head list once
                // it is exhausted.
                yield return next.Current;
                if (!next.MoveNext())
                    heads.Remove(next);
            }
        }
        finally
        {
            foreach (var enumerator in enumerators)
                enumerator.Dispose();
        }
    }
}
