/*
 * Works out the search scope for the current-account restriction and decides whether a folder or
 * view belongs to exactly one searchable account. An account counts as searchable when it is set
 * and supports the item type; the AccountManager overload also excludes the manager's
 * search-folder account. TryGetAllItemsFolder is the core that GetFolders and GetAllItemsFolder
 * wrap: it returns the account's all-items folder, filtered to drop trash and spam where needed.
 * The TryGetSingleAccount overloads collect candidate accounts into sets and stop once a second
 * one appears, since the answer is then already no.
 */
using RenriVel.Accounts;
using RenriVel.Storage.Application;
using RenriVel.Storage.Filter;

namespace RenriVel.Storage.Query.TextConversion;

public static class CurrentAccountScope
{
    public static IReadOnlyList<Folder> GetFolders(
        IAccountWithFolder account,
        ItemType itemType,
        bool includeTrashAndSpam)
    {
        // Wraps the Try method as a list holding the folder, or an empty list when the account
        // cannot serve this item type.
        return TryGetAllItemsFolder(account, itemType, includeTrashAndSpam, out var folder)
            ? [folder]
            : [];
    }

    public static Folder GetAllItemsFolder(
        IAccountWithFolder account,
        ItemType itemType,
        bool includeTrashAndSpam)
    {
        // Same lookup, but an incompatible account is an error here rather than an empty result.
        if (!TryGetAllItemsFolder(account, itemType, includeTrashAndSpam, out var folder))
        {
            throw new InvalidOperationException(
                $"Account '{account.Configuration.AccountName}' does not support current-account scope for '{itemType}'.");
        }

        return folder;
    }

    public static bool TryGetAllItemsFolder(
        IAccountWithFolder account,
        ItemType itemType,
        bool includeTrashAndSpam,
        [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out Folder? folder)
    {
        // Fails when the account is not set or does not support the item type.
        if (!IsCompatibleAccount(account, itemType))
        {
            folder = null;
            return false;
        }

        var allItemsFolder = account.FolderCache.AllItemFolder;
        // Indexed attachments, and searches that include trash and spam, use the unfiltered
        // all-items folder.
        if (itemType == ItemType.IndexedAttachment || includeTrashAndSpam)
        {
            folder = allItemsFolder;
            return true;
        }

        var trashFolder = account.GetSpecialFolder(SpecialFolderType.Trash, false);
        var spamFolder = account.GetSpecialFolder(SpecialFolderType.Spam, false);
        // If the account has neither special folder, there is nothing to exclude and no filtered
        // folder is created.
        if (trashFolder is null && spamFolder is null)
        {
            folder = allItemsFolder;
            return true;
        }

        // When only one of the two folders exists, the other Oid is passed as null.
        folder = allItemsFolder.CreateFilteredFolder(
            new ExcludeTrashAndSpamQuery(trashFolder?.Oid, spamFolder?.Oid),
            false);
        return true;
    }

    public static bool IsCompatibleAccount(AccountManager accountManager, IAccount account, ItemType itemType)
    {
        // Requires a folder-bearing account that is not the manager's search-folder account, then
        // applies the set and item-type checks.
        return account is IAccountWithFolder folderAccount
            && account != accountManager.SearchFolderAccount
            && IsCompatibleAccount(folderAccount, itemType);
    }

    public static IReadOnlyList<IAccountWithFolder> GetCompatibleAccounts(
        AccountManager accountManager,
        ItemType itemType)
    {
        // Duplicates are removed and the result is sorted by account name, ignoring case under the
        // current culture.
        return
        [
            .. accountManager.AccountsWithFolders
                .Where(a => IsCompatibleAccount(accountManager, a, itemType))
                .Distinct()
                .OrderBy(account => account.Configuration.AccountName, StringComparer.CurrentCultureIgnoreCase)
        ];
    }

    public static IReadOnlyList<IAccountWithFolder> GetCompatibleRootAccounts(
        AccountManager accountManager,
        ItemType itemType)
    {
        // Maps each compatible account to its root and keeps the roots that have folders, then
        // removes duplicates and sorts again, because several accounts can share one root.
        return
        [
            .. GetCompatibleAccounts(accountManager, itemType)
                .Select(account => account.GetRootAccount())
                .OfType<IAccountWithFolder>()
                .Distinct()
                .OrderBy(account => account.Configuration.AccountName, StringComparer.CurrentCultureIgnoreCase)
        ];
    }

    public static bool TryGetSingleAccount(
        IEnumerable<Folder> folders,
        ItemType itemType,
        [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out IAccountWithFolder? account)
    {
        var accounts = new HashSet<IAccountWithFolder>();
        var visitedFolders = new HashSet<Folder>();

        // All folders feed the same two sets, so a folder reached twice is visited only once.
        foreach (var folder in folders)
        {
            CollectFolderSearchableAccounts(folder, itemType, accounts, visitedFolders);

            // Once two accounts are found the result must be false, so the remaining folders are
            // skipped.
            if (accounts.Count > 1)
            {
                break;
            }
        }

        return TryGetSingleAccount(accounts, out account);
    }

    public static bool TryGetSingleAccount(
        IViewProvider viewProvider,
        ItemType itemType,
        [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out IAccountWithFolder? account)
    {
        // A folder is checked through its folder tree and a provider with accounts has its account
        // list checked directly; any other provider has no single account.
        switch (viewProvider)
        {
            case Folder folder:
                return TryGetSingleAccount([folder], itemType, out account);
            case IViewProviderWithAccounts providerWithAccounts:
                return TryGetSingleAccount(providerWithAccounts.Accounts, itemType, out account);
            default:
                account = null;
                return false;
        }
    }

    private static void CollectFolderSearchableAccounts(
        Folder folder,
        ItemType itemType,
        ISet<IAccountWithFolder> accounts,
        ISet<Folder> visitedFolders)
    {
        // Add returns false for a folder already visited, which prevents repeated work and endless
        // recursion through folders that reach each other.
        if (!visitedFolders.Add(folder))
        {
            return;
        }

        var childFolders = folder.QueryTextAndFolders?.Folders;
        // A folder with child folders stands for them: only the children's accounts are gathered,
        // never the folder's own account.
        if (childFolders is { Count: > 0 })
        {
            foreach (var childFolder in childFolders)
            {
                CollectFolderSearchableAccounts(childFolder, itemType, accounts, visitedFolders);

                // Stops early as soon as a second account has been found.
                if (accounts.Count > 1)
                {
                    return;
                }
            }

            return;
        }

        if (TryGetFolderAccount(folder, itemType, out var folderAccount))
        {
            accounts.Add(folderAccount);
        }
    }

    private static bool TryGetSingleAccount(
        IEnumerable<IAccount> accounts,
        ItemType itemType,
        [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out IAccountWithFolder? account)
    {
        var searchableAccounts = new HashSet<IAccountWithFolder>();

        foreach (var sourceAccount in accounts)
        {
            if (TryGetCompatibleAccount(sourceAccount, itemType, out var searchableAccount))
            {
                searchableAccounts.Add(searchableAccount);
            }

            if (searchableAccounts.Count > 1)
            {
                break;
            }
        }

        return TryGetSingleAccount(searchableAccounts, out account);
    }

    private static bool TryGetSingleAccount(
        IReadOnlyCollection<IAccountWithFolder> accounts,
        [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out IAccountWithFolder? account)
    {
        // Succeeds only when there is exactly one account and it is also set; zero or several
        // accounts give false.
        if (accounts.Count == 1)
        {
            var singleAccount = accounts.FirstOrDefault();
            if (singleAccount is not null && singleAccount.IsSet())
            {
                account = singleAccount;
                return true;
            }
        }

        account = null;
        return false;
    }

    private static bool TryGetFolderAccount(
        Folder folder,
        ItemType itemType,
        [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out IAccountWithFolder? account)
    {
        // Virtual folders and shared-account-root folders give no account here.
        if (folder.SpecialType is SpecialFolderType.Virtual or
            SpecialFolderType.SharedAccountRoot)
        {
            account = null;
            return false;
        }

        return TryGetCompatibleAccount(folder.Account, itemType, out account);
    }

    private static bool TryGetCompatibleAccount(
        IAccount account,
        ItemType itemType,
        [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out IAccountWithFolder? searchableAccount)
    {
        // Requires an account with folders that passes the set and item-type checks; the
        // search-folder exclusion is not applied here.
        if (account is IAccountWithFolder folderAccount && IsCompatibleAccount(folderAccount, itemType))
        {
            searchableAccount = folderAccount;
            return true;
        }

        searchableAccount = null;
        return false;
    }

    private static bool IsCompatibleAccount(IAccountWithFolder account, ItemType itemType)
    {
        return account.IsSet()
            && account.SupportsItemType(itemType);
    }
}
