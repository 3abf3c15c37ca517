using System;
using System.Globalization;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;

namespace RenriVel.AppLinks;

/// <summary>
/// Builds and resolves the item ids the AI tools and the assistant chat hand out: a kind followed by
/// escaped parts, "kind:part/part". The account part is the account's configuration UID and may be
/// empty, in which case the item is looked up in every account.
/// </summary>
static class ItemIdUtils
{
    private const string AccountKind = "account";
    private const string FolderKind = "folder";
    private const string EmailKind = "email";
    private const string ConversationKind = "conversation";
    private const string ConversationItemKind = "conversationitem";
    private const string AttachmentKind = "attachment";
    private const string LocalAttachmentKind = "localattachment";

    /// <summary>Scheme of the links made by <see cref="GetUrlForItemId"/>.</summary>
    public const string UrlScheme = "renrivel-item";

    private static string Build(string kind, params string?[] parts)
        => kind + ":" + string.Join("/", parts.Select(p => Uri.EscapeDataString(p ?? string.Empty)));

    private static string Ulong(ulong value) => value.ToString(CultureInfo.InvariantCulture);

    public static string GetAccountId(IAccount account) => Build(AccountKind, account.Configuration.ConfigurationUID);

    public static string GetFolderId(Folder folder) => GetFolderId(GetAccountId(folder.Account), folder.dataObject.Path);

    /// <summary>A folder by its path (or top-level name) within the account of <paramref name="accountId"/>.</summary>
    public static string GetFolderId(string? accountId, string folderPath) => Build(FolderKind, GetAccountUid(accountId), folderPath);

    public static string GetEmailId(string? accountId, ulong oid) => Build(EmailKind, GetAccountUid(accountId), Ulong(oid));

    public static string GetEmailId(this MailItem mailItem) => GetEmailId(GetAccountId(mailItem.Folder.Account), mailItem.Oid);

    public static string GetConversationId(string? accountId, string conversationId) => Build(ConversationKind, GetAccountUid(accountId), conversationId);

    /// <summary>Null when the mail belongs to no conversation.</summary>
    public static string? GetConversationId(this MailItem mailItem)
        => mailItem.ConversationId == null ? null : GetConversationId(GetAccountId(mailItem.Folder.Account), mailItem.ConversationId.ToString());

    /// <summary>The part of a conversation that lies in the folder of <paramref name="folderOid"/>.</summary>
    public static string GetConversationItemId(string? accountId, string conversationId, ulong folderOid)
        => Build(ConversationItemKind, GetAccountUid(accountId), conversationId, Ulong(folderOid));

    public static string GetAttachmentId(LocalAttachmentId id) => Build(LocalAttachmentKind, id.Id.ToString("N"));

    public static string GetAttachmentId(MailAttachmentId id)
        => Build(AttachmentKind, id.MailItem.Folder.Account.Configuration.ConfigurationUID, Ulong(id.MailItem.Oid), id.Index.ToString(CultureInfo.InvariantCulture));

    public static string GetUrlForItemId(string itemId) => UrlScheme + ":" + itemId;

    /// <summary>
    /// Splits an item id, or a link made by <see cref="GetUrlForItemId"/>, into its kind and its
    /// unescaped parts; null when the text is no item id.
    /// </summary>
    public static string[]? DecodeItemIdString(string? itemId)
    {
        if (string.IsNullOrEmpty(itemId))
            return null;
        if (itemId!.StartsWith(UrlScheme + ":", StringComparison.OrdinalIgnoreCase))
            itemId = itemId.Substring(UrlScheme.Length + 1);
        int colon = itemId.IndexOf(':');
        if (colon <= 0)
            return null;
        string kind = itemId.Substring(0, colon);
        int expectedParts = kind switch
        {
            AccountKind => 1,
            FolderKind or EmailKind or ConversationKind => 2,
            ConversationItemKind or AttachmentKind => 3,
            LocalAttachmentKind => 1,
            _ => -1
        };
        string[] parts = itemId.Substring(colon + 1).Split('/');
        if (parts.Length != expectedParts)
            return null;
        return [kind, .. parts.Select(Uri.UnescapeDataString)];
    }

    /// <summary>
    /// The account, folder, mail, conversation, conversation part or attachment id an item id names,
    /// or null when the id is malformed or the item no longer exists.
    /// </summary>
    public static object? GetItemFromId(string? itemId)
    {
        string[]? decoded = DecodeItemIdString(itemId);
        if (decoded == null)
            return null;

        if (decoded[0] == LocalAttachmentKind)
            return Guid.TryParse(decoded[1], out Guid guid) ? new LocalAttachmentId(guid) : null;

        foreach (IAccount account in GetAccounts(decoded[1]))
        {
            object? item = decoded[0] == AccountKind ? account : account is IAccountWithFolder withFolder ? GetItem(withFolder, decoded) : null;
            if (item != null)
                return item;
        }
        return null;
    }

    private static object? GetItem(IAccountWithFolder account, string[] decoded)
    {
        switch (decoded[0])
        {
            case FolderKind:
                return account.FolderCache.GetFolder(decoded[2]);
            case EmailKind:
                return TryParse(decoded[2], out ulong oid) ? GetMailItem(account, oid) : null;
            case AttachmentKind:
                if (TryParse(decoded[2], out ulong mailOid) && int.TryParse(decoded[3], NumberStyles.None, CultureInfo.InvariantCulture, out int index)
                    && GetMailItem(account, mailOid) is MailItem mailItem)
                    return new MailAttachmentId(mailItem, index);
                return null;
            case ConversationKind:
                return GetConversationItem(account, decoded[2], null);
            case ConversationItemKind:
                return TryParse(decoded[3], out ulong folderOid) ? GetConversationItem(account, decoded[2], folderOid) : null;
            default:
                return null;
        }
    }

    private static MailItem? GetMailItem(IAccountWithFolder account, ulong oid)
    {
        var storageItem = account.ItemRepositories.MailRepository.FindByOid(oid);
        Folder? folder = storageItem == null ? null : account.FolderCache.GetFolder(storageItem.FolderId);
        return folder == null ? null : new MailItem(folder, storageItem);
    }

    /// <summary>
    /// Without a folder the conversation is taken from the first folder of the account that holds it.
    /// </summary>
    private static ConversationItem? GetConversationItem(IAccountWithFolder account, string conversationId, ulong? folderOid)
    {
        QueryCondition condition = new ConversationIdQuery(ConversationId.FromString(conversationId));
        if (folderOid != null)
            condition = BooleanQuery.MatchAll(new FolderIdQuery(folderOid.Value), condition);
        foreach (var storageItem in account.ItemRepositories.ConversationRepository.Find(condition))
        {
            Folder? folder = folderOid != null
                ? account.FolderCache.GetFolder(folderOid.Value)
                : storageItem.Folders.Select(account.FolderCache.GetFolder).FirstOrDefault(f => f != null);
            if (folder != null)
                return new ConversationItem(folder, storageItem);
        }
        return null;
    }

    private static IEnumerable<IAccount> GetAccounts(string accountUid)
    {
        if (accountUid.Length == 0)
            return Program.AccountManager.AllAccounts;
        IAccount? account = Program.AccountManager.GetAccountById(accountUid);
        return account == null ? [] : [account];
    }

    /// <summary>The UID inside an account id; empty for a null account id.</summary>
    private static string GetAccountUid(string? accountId)
    {
        string[]? decoded = DecodeItemIdString(accountId);
        return decoded != null && decoded[0] == AccountKind ? decoded[1] : string.Empty;
    }

    private static bool TryParse(string text, out ulong value)
        => ulong.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out value);
}
