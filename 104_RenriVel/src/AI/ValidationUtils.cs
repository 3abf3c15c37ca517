/*
 * Turns item IDs from AI tool callers into mail accounts, folders, emails and conversations, and
 * rejects any whose account fails the usability rules. Each check runs in the same order: a POP3
 * account is first swapped for the MailAccount that binds it, then IsValidMailAccount runs, then
 * the account must expose a folder tree and a mail repository, and only in MCP mode must it also
 * be enabled in the MCP settings. Failures are built by CreateException, which returns an
 * McpException or an AIFunctionException depending on the mode chosen in the constructor. The
 * class also keeps a locked two-way map between local file paths and generated attachment GUIDs,
 * and a helper that pages search results that are filtered after the repository applied its limit.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using RenriVel.AppLinks;
using RenriVel.Accounts.Mail;
using RenriVel.Accounts;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Pop3;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using ModelContextProtocol;

namespace RenriVel.AI;

internal class ValidationUtils
{
    /// <summary>
    /// Guards both attachment dictionaries together, so that each stays the exact inverse of the
    /// other.
    /// </summary>
    private readonly Lock instanceLock;
    private readonly Dictionary<Guid, string> attachmentIdToFile;
    private readonly Dictionary<string, Guid> fileToAttachmentId;
    private bool mcp;

    public ValidationUtils(bool mcp)
    {
        this.mcp = mcp;

        instanceLock = new Lock();
        attachmentIdToFile = [];
        // On Windows, paths that differ only in letter case map to the same attachment ID;
        // elsewhere they get separate IDs.
        fileToAttachmentId = new Dictionary<string, Guid>(RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal);
    }

    public bool IsMcp => mcp;

    /// <summary>
    /// Yields the valid sub-accounts of each mail-type MailAccount, walking bindings recursively.
    /// The fallback account always comes last and is yielded without passing IsValidMailAccount, so
    /// callers may see repeats and should deduplicate.
    /// </summary>
    public IEnumerable<IAccount> GetValidEmailAccounts()
    {
        foreach (var account in Program.AccountManager.Accounts.OfType<MailAccount>().Where(ma => ma.AccountType.HasFlag(AccountType.Mail)))
        {
            foreach (var subAccount in FlattenAccountsAndBindings(account.Accounts))
            {
                yield return subAccount;
            }
        }

        yield return Program.AccountManager.FallbackMailAccount;
    }

    public bool IsValidMailAccount(IAccount? account)
    {
        if (account is null)
        {
            return false;
        }

        if (!account.AccountType.HasFlag(AccountType.Mail))
        {
            return false;
        }

        if (account is ExchangeAccount ea && ea.ExchangeAccountType != ExchangeAccount.EwsAccountType.Default)
        {
            return false;
        }

        if (!account.IsSet())
        {
            return false;
        }

        // An account that neither synchronizes nor receives mail is usable only as the "Local
        // Folders" configuration or as a MailAccount that binds a POP3 account.
        if (account is not ISynchronizableMailAccount and not IReceiveAccount<MailItem>)
        {
            if (account.Configuration.ConfigurationUID == "Local Folders")
            {
                return true;
            }

            if (account is MailAccount ma)
            {
                if (ma.Accounts.Any(a => a is Pop3Account))
                {
                    return true;
                }
            }

            return false;
        }

        return true;
    }

    public IAccountWithFolder ValidateAndGetEmailAccount(string accountId)
    {
        Folder? accountFolder;
        // Same checks as the overload below; the account folder is thrown away.
        return ValidateAndGetEmailAccount(accountId, out accountFolder);
    }

    public IAccountWithFolder ValidateAndGetEmailAccount(string accountId, out Folder? accountFolder)
    {
        // Any ID that does not resolve to an account, including a folder or mail ID, is reported
        // as not found.
        IAccount? account = ItemIdUtils.GetItemFromId(accountId) as IAccount;
        if (account is null)
        {
            throw CreateException($"Account '{accountId}' was not found. Use `list_email_accounts` to discover valid account IDs and retry.");
        }

        // Validation goes on with the binding MailAccount, so the rule checks and the MCP setting
        // lookup use its configuration, not the POP3 account's.
        if (account is Pop3Account pa)
        {
            account = AccountUtils.GetBindingAccount<MailAccount>(pa)
                      ?? throw CreateException($"POP3 Account '{accountId}' could not be used.");
        }

        if (!IsValidMailAccount(account))
        {
            throw CreateException($"Account '{accountId}' is not a usable mail account. Use `list_email_accounts` to discover valid mail accounts and retry.");
        }

        // The pattern variable awf is usable below only because every path that leaves it
        // unassigned throws here.
        if (account is not IAccountWithFolder awf || awf.FolderCache.AccountFolder is null || awf.ItemRepositories.MailRepository is null)
        {
            throw CreateException($"Account '{accountId}' does not support the requested mail-folder operations. Use `list_email_accounts` to discover valid mail accounts and retry.");
        }

        // This check comes last, so a disabled account is reported as not enabled only after it
        // has proved to be a usable mail account.
        if (mcp && !Program.Settings.GetMcpAccountEnabled(account.Configuration.ConfigurationUID, true))
        {
            throw CreateException($"Account '{accountId}' is not enabled for MCP access. Ask the user to enable this account in MCP settings, or choose another enabled account.");
        }

        accountFolder = awf.FolderCache.AccountFolder;
        return awf;
    }

    /// <summary>
    /// Runs the same checks as ValidateAndGetEmailAccount on an account already in hand; itemId
    /// only appears in the error messages.
    /// </summary>
    public void ValidateEmailAccount(IAccount account, string itemId)
    {
        if (account is Pop3Account pa)
        {
            account = AccountUtils.GetBindingAccount<MailAccount>(pa)
                      ?? throw CreateException($"The POP3 account containing item '{itemId}' could not be used.");
        }

        if (!IsValidMailAccount(account))
        {
            throw CreateException($"The account containing item '{itemId}' is not a usable mail account. Use `list_email_accounts` to discover valid mail accounts and retry.");
        }

        if (account is not IAccountWithFolder awf || awf.FolderCache.AccountFolder is null || awf.ItemRepositories.MailRepository is null)
        {
            throw CreateException($"The account containing item '{itemId}' does not support the requested mail-folder operations. Use `list_email_accounts` to discover valid mail accounts and retry.");
        }

        if (mcp && !Program.Settings.GetMcpAccountEnabled(account.Configuration.ConfigurationUID, true))
        {
            throw CreateException($"The account containing item '{itemId}' is not enabled for MCP access. Ask the user to enable this account in MCP settings, or choose another enabled account.");
        }
    }

    public void ValidateMailAttachment(MailAttachmentId mailAttachmentId, string itemId)
    {
        // Starts from the account of the mail item's folder; a POP3 owner is swapped for its
        // binding account. Unlike the other validators, the folder tree and mail repository are
        // not checked.
        IAccountWithFolder account = mailAttachmentId.MailItem.Folder.Account;
        if (mailAttachmentId.MailItem.Account is Pop3Account pa)
        {
            account = AccountUtils.GetBindingAccount<MailAccount>(pa)
                      ?? throw CreateException($"POP3 Account '{itemId}' could not be used.");
        }

        if (!IsValidMailAccount(account))
        {
            throw CreateException($"Attachment '{itemId}' is not from a usable mail account.");
        }

        //Check for "mcp only" settings.
        if (mcp && !Program.Settings.GetMcpAccountEnabled(account.Configuration.ConfigurationUID, true))
        {
            throw CreateException($"Attachment '{itemId}' is not from account enabled for MCP access. Ask the user to enable this account in MCP settings.");
        }
    }

    /// <summary>
    /// Adding a path that is already known returns its existing ID, so each path gets exactly one
    /// GUID for the life of this instance.
    /// </summary>
    public LocalAttachmentId AddFileAttachment(string path)
    {
        using Lock.Scope _ = instanceLock.EnterScope();

        if (fileToAttachmentId.TryGetValue(path, out var attachmentId))
        {
            return new LocalAttachmentId(attachmentId);
        }

        attachmentId = Guid.NewGuid();

        attachmentIdToFile[attachmentId] = path;
        fileToAttachmentId[path] = attachmentId;

        return new LocalAttachmentId(attachmentId);
    }

    /// <summary>
    /// Unknown IDs become a caller-facing exception rather than a missing key error.
    /// </summary>
    public string GetAttachmentPathOrThrow(LocalAttachmentId id)
    {
        using Lock.Scope _ = instanceLock.EnterScope();

        if (attachmentIdToFile.TryGetValue(id.Id, out string? path))
        {
            return path;
        }

        throw CreateException($"Attachment with {ItemIdUtils.GetAttachmentId(id)} was not found.");
    }

    public bool TryGetAttachmentPath(LocalAttachmentId id, [NotNullWhen(true)] out string? path)
    {
        using Lock.Scope _ = instanceLock.EnterScope();

        if (attachmentIdToFile.TryGetValue(id.Id, out path))
        {
            return true;
        }

        // Leaves path null on a miss, as the NotNullWhen contract promises.
        path = null;
        return false;
    }

    public IEnumerable<LocalAttachmentId> GetAttachmentIds()
    {
        using Lock.Scope _ = instanceLock.EnterScope();

        List<LocalAttachmentId> ids = [];
        // The IDs are copied into a list while the lock is held, so callers enumerate a snapshot
        // rather than the live dictionary.
        ids.AddRange(attachmentIdToFile.Keys.Select(id => new LocalAttachmentId(id)));

        return ids;
    }

    /// <summary>
    /// Returns the exception without throwing it; callers write "throw CreateException(...)".
    /// </summary>
    public Exception CreateException(string message)
    {
        if (mcp)
        {
            return new McpException(message);
        }
        else
        {
            return new AIFunctionException(message);
        }
    }

    public Exception CreateException(string message, Exception innerException)
    {
        if (mcp)
        {
            return new McpException(message, innerException);
        }
        else
        {
            return new AIFunctionException(message, innerException);
        }
    }

    public MailItem GetEmailFromId(string itemId)
    {
        if (ItemIdUtils.GetItemFromId(itemId) is not MailItem mi)
        {
            throw CreateException($"The provided email ID '{itemId}' is invalid.");
        }

        // The email is validated against its folder's account, so an email in an account disabled
        // for MCP is refused.
        ValidateEmailAccount(mi.Folder.Account, itemId);

        return mi;
    }

    public ConversationItem GetConversationFromId(string itemId)
    {
        if (ItemIdUtils.GetItemFromId(itemId) is not ConversationItem ci)
        {
            throw CreateException($"The provided conversation ID '{itemId}' is invalid.");
        }

        ValidateEmailAccount(ci.Folder.Account, itemId);

        return ci;
    }

    public Folder GetFolderFromId(string itemId)
    {
        return GetFolderFromId(itemId, false);
    }

    public Folder GetFolderFromId(string itemId, bool allowAccountAsRoot = false)
    {
        object? item = ItemIdUtils.GetItemFromId(itemId);
        // With allowAccountAsRoot, an account ID gives its root folder after full account
        // validation; the null-forgiving operator rests on that validation having thrown for a
        // missing folder.
        if (allowAccountAsRoot && item is IAccount)
        {
            ValidateAndGetEmailAccount(itemId, out Folder? accountFolder);
            return accountFolder!;
        }

        if (item is not Folder f)
        {
            throw CreateException($"The provided folder ID '{itemId}' is invalid.");
        }

        // A folder without the Mail flag is rejected; Root folders and other folders get different
        // messages.
        if (!f.Type.HasFlag(FolderType.Mail))
        {
            if (f.Type.HasFlag(FolderType.Root))
            {
                if (!allowAccountAsRoot || item is not IAccount)
                {
                    throw CreateException($"The provided folder ID '{itemId}' is not a mail folder. Use `list_email_accounts` to discover valid mail folder IDs and retry.");
                }
            }
            else
            {
                throw CreateException($"The provided folder ID '{itemId}' is not a mail folder or account root. Use `list_email_accounts` to discover valid mail folder IDs and retry.");
            }
        }

        // Even a valid mail folder is refused when its owning account fails the account checks.
        ValidateEmailAccount(f.Account, itemId);

        return f;
    }

    /// <summary>
    /// Every mail folder of every valid account that has folders (for MCP callers only the accounts
    /// enabled for MCP), and the same folders grouped by their account. The spam and trash folders
    /// are left out unless <paramref name="includeSpamAndTrash"/> is set.
    /// </summary>
    public (List<Folder> Folders, Dictionary<IAccountWithFolder, List<Folder>> FoldersPerAccount) GetAllAccountsAndFolders(bool includeSpamAndTrash)
    {
        var foldersPerAccount = new Dictionary<IAccountWithFolder, List<Folder>>();
        // Distinct drops repeated accounts, such as the fallback account appearing twice.
        foreach (var account in GetValidEmailAccounts().OfType<IAccountWithFolder>().Distinct())
        {
            if (mcp && !Program.Settings.GetMcpAccountEnabled(account.Configuration.ConfigurationUID, true))
                continue;

            // When spam and trash are included, both values stay null, and a folder is never null,
            // so the filter keeps every mail folder.
            var spamFolder = includeSpamAndTrash ? null : account.GetSpecialFolder(SpecialFolderType.Spam, false);
            var trashFolder = includeSpamAndTrash ? null : account.GetSpecialFolder(SpecialFolderType.Trash, false);
            foldersPerAccount[account] = account.FolderCache.Folders
                .Where(f => f.Type.HasFlag(FolderType.Mail) && f != spamFolder && f != trashFolder)
                .ToList();
        }

        return (foldersPerAccount.Values.SelectMany(f => f).ToList(), foldersPerAccount);
    }

    /// <summary>
    /// Runs a search whose results are filtered after the repository applied its limit: the limit
    /// passed to <paramref name="find"/> is doubled until the filtered results cover
    /// <paramref name="offset"/> and <paramref name="limit"/> or a larger limit brings no more
    /// results; then the requested page is returned.
    /// </summary>
    public List<T> AggregateResults<T>(Func<int, IEnumerable<T>> find, int limit, int offset)
    {
        // Example: offset 10 and limit 5 give wanted 15, so find(15) runs first. If that returns
        // 8, find(30) runs; if that returns 14, find(60) runs. If that also returns 14, the loop
        // stops and items 10 to 13 are returned, four items. With offset 0 and limit 0, batch is 1
        // and the result is empty.
        int wanted = offset + limit;
        int batch = Math.Max(wanted, 1);
        List<T> results = find(batch).ToList();
        while (results.Count < wanted)
        {
            batch *= 2;
            List<T> more = find(batch).ToList();
            // A larger batch that adds nothing means the source is exhausted; stopping here keeps
            // the loop from doubling forever.
            if (more.Count <= results.Count)
                break;
            results = more;
        }

        return results.Skip(offset).Take(limit).ToList();
    }

    /// <summary>
    /// Walks binding trees depth first. A binding account that fails validation is not itself
    /// yielded, but its valid sub-accounts still are.
    /// </summary>
    private IEnumerable<IAccount> FlattenAccountsAndBindings(IEnumerable<IAccount> accounts)
    {
        foreach (var account in accounts)
        {
            if (IsValidMailAccount(account))
            {
                yield return account;
            }

            if (account is IBindingAccount binding)
            {
                foreach (var subAccount in FlattenAccountsAndBindings(binding.Accounts))
                {
                    yield return subAccount;
                }
            }
        }
    }
}
