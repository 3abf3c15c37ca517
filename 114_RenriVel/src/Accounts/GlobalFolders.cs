/*
 * Builds cross-account folders: one aggregated "special" folder per special folder type (Inbox,
 * Sent, Trash and so on), and lazily created "all items" folders per item type, each a query
 * folder that spans the matching folder of every registered account. The AccountRepositoryHelper
 * reports accounts coming and going through RegisterRepository and UnregisterRepository, which add
 * or remove each account's folders in these aggregates. Special folder path changes are followed
 * through an event that swaps the account's entry. Both dictionaries are shared between these
 * callbacks and the indexers, so every access locks the dictionary it touches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Query;
using RenriVel.Accounts;

namespace RenriVel.Accounts
{
	public class GlobalFolders : IDisposable, ISearchViewProvider
	{
        private readonly AccountManager accountManager;
        private readonly AccountRepositoryHelper repositoryHelper;
        /// <summary>
        /// One aggregate query folder per entry in specialTypes, created up front; the
        /// SpecialFolderType indexer throws KeyNotFoundException for any other type, such as All.
        /// </summary>
        private readonly Dictionary<SpecialFolderType, Folder> specialFolders;
        /// <summary>
        /// Starts empty and gains an entry only when the ItemType indexer is first read for that
        /// type, so registration and path changes update just the item types already requested.
        /// </summary>
        private readonly Dictionary<ItemType, Folder> allItemFolders;

        private static readonly SpecialFolderType[] specialTypes = new SpecialFolderType[] 
        {
            SpecialFolderType.Inbox,
            SpecialFolderType.Outbox,
            SpecialFolderType.Sent,
            SpecialFolderType.Trash,
            SpecialFolderType.Draft,
            SpecialFolderType.Spam
        };

        /// <summary>
        /// Parallel to specialTypes: entry i is the category name for specialTypes[i], so both
        /// arrays must keep the same length and order; Trash and Spam get no category (null).
        /// </summary>
        private static readonly string[] specialTypeCategories = new string[]
        {
            "\\Inbox",
            "\\Outbox",
            "\\Sent",
            null,
            "\\Draft",
            null
        };

        public GlobalFolders(AccountManager accountManager)
        {
            this.accountManager = accountManager;

            specialFolders = new Dictionary<SpecialFolderType, Folder>();
            allItemFolders = new Dictionary<ItemType, Folder>();

            // Walks specialTypeCategories in step with specialTypes, e.g. the fourth type, Trash,
            // reads index 3 and gets null.
            int index = 0;
            foreach (SpecialFolderType type in specialTypes)
                specialFolders[type] = new Folder(FolderType.Query, this)
                {
                    AssociatedCategoryName = specialTypeCategories[index++]
                };

            // Inbox is swapped for a filtered view of the aggregate that drops snoozed items, so
            // readers of the Inbox entry never see them; this runs before any account is
            // registered into it.
            specialFolders[SpecialFolderType.Inbox] = specialFolders[SpecialFolderType.Inbox]
                .CreateFilteredFolder(new QueryDefinition(
                    new NotQuery(new RenriVel.Storage.Mail.Query.SnoozedQuery())),
                    onlyIfFiltersSupported: false
                );

            // Created after both dictionaries exist, so the register and unregister callbacks it
            // receives already have the dictionaries to work on.
            repositoryHelper = new AccountRepositoryHelper(
                accountManager,
                RegisterRepository,
                UnregisterRepository);
        }

        public Action<string> WmDebugWriteLineAction
        {
            get
            {
                return repositoryHelper.WmDebugWriteLineAction;
            }
            set
            {
                repositoryHelper.WmDebugWriteLineAction = value;
            }
        }

        /// <summary>
        /// Disposes only the repository helper; the aggregate folders are not released here.
        /// </summary>
        public void Dispose()
        {
            repositoryHelper.Dispose();
        }

        /// <summary>
        /// Called for each account that appears: adds the account's own special folders to the
        /// matching aggregates, starts following its special folder path changes, and adds its
        /// all-items folder to every item-type aggregate already created.
        /// </summary>
        private void RegisterRepository(IAccountWithFolder account, Folder allItems)
        {
            foreach (SpecialFolderType type in specialTypes)
            {
                Folder special = account.GetSpecialFolder(type, false);

                // Restrict to folder in account
                if (special != null && special.Account == account) {
                    lock (specialFolders) {
                        specialFolders[type].AddQueryFolder(special);
                    }
                }
            }

            // Needed so that a special folder moved or renamed later is swapped out of the
            // aggregate instead of leaving a stale entry.
            account.SpecialFolderPathChanged += account_SpecialFolderPathChanged;

            if (allItems != null) {
                lock (allItemFolders) {
                    foreach (KeyValuePair<ItemType, Folder> pair in allItemFolders) {
                        // IndexedAttachment aggregates take every account's all-items folder, even
                        // when the account does not report support for that item type, in line
                        // with the ItemType indexer.
                        if (AccountUtils.SupportsItemType(account, pair.Key))
                            pair.Value.AddQueryFolder(allItems);
                        else if (pair.Key == ItemType.IndexedAttachment)
                            pair.Value.AddQueryFolder(allItems);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the aggregates in step when an account points a special folder type at a different
        /// path: the old folder, if it resolves and belongs to this account, is removed, and the
        /// new one is added.
        /// </summary>
        private void account_SpecialFolderPathChanged(
            IAccount account, SpecialFolderType type, 
            string oldPath, string newPath
        ) {
            lock (specialFolders) {
                // All is not in specialTypes, so for All this block is skipped and only the
                // all-items rebuild below runs.
                if (specialFolders.ContainsKey(type)) {
                    Folder folder = null;

                    // Guard against adding folder of another repository
                    if (oldPath != null && (folder = accountManager.GetFolder(oldPath)) is not null
                        && folder.Account == account
                    )
                        specialFolders[type].RemoveQueryFolder(folder);

                    if (newPath != null && (folder = accountManager.GetFolder(newPath)) is not null
                        && folder.Account == account
                    )
                        specialFolders[type].AddQueryFolder(folder);
                }
            }

            // Trash, Spam and All feed GetAllItemsFolder's choice and exclusion filter, so a
            // change to any of them means the account's all-items entry must be rebuilt from the
            // new folders.
            if (type == SpecialFolderType.Trash || type == SpecialFolderType.Spam || type == SpecialFolderType.All) {
                lock (allItemFolders) {
                    foreach (KeyValuePair<ItemType, Folder> pair in allItemFolders) {
                        if (AccountUtils.SupportsItemType(account, pair.Key)) {
                            // Takes the first folder belonging to this account, relying on each
                            // aggregate holding at most one entry per account.
                            Folder oldItemFolder = pair.Value.QueryTextAndFolders?.Folders?.FirstOrDefault(
                                f => f.Account == account
                            );
                            if (oldItemFolder is not null)
                                pair.Value.RemoveQueryFolder(oldItemFolder);

                            pair.Value.AddQueryFolder(
                                GetAllItemsFolder((IAccountWithFolder)account, 
                                    ((IAccountWithFolder)account).FolderCache.AllItemFolder, pair.Key)
                            );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reverses RegisterRepository: for each special type and each created item-type aggregate,
        /// removes the first folder whose Account matches.
        /// </summary>
        private void UnregisterRepository(IAccountWithFolder account, Folder allItems)
        {
            foreach (SpecialFolderType type in specialTypes)
            {
                lock (specialFolders) {
                    var specialFolder = specialFolders[type].QueryTextAndFolders?.Folders?.Where(
                        f => f.Account == account).FirstOrDefault();
                    if (specialFolder is not null)
                        specialFolders[type].RemoveQueryFolder(specialFolder);
                }
            }

            lock (allItemFolders) {
                foreach (KeyValuePair<ItemType, Folder> pair in allItemFolders) {
                    // Same condition as registration: supported item types plus IndexedAttachment,
                    // which is filled for every account.
                    if (AccountUtils.SupportsItemType(account, pair.Key)
                        || pair.Key == ItemType.IndexedAttachment) {
                        var allItemFolder = pair.Value.QueryTextAndFolders?.Folders
                            .Where(f => f.Account == allItems?.Account).FirstOrDefault();

                        if (allItemFolder is not null)
                            pair.Value.RemoveQueryFolder(allItemFolder);
                    }
                }
            }
        }

        /// <summary>
        /// Each search gets its own AggregatedViewProvider seeded with the search folder.
        /// </summary>
        IViewProvider ISearchViewProvider.CreateViewProvider(Folder searchFolder)
        {
            var provider = new AggregatedViewProvider(accountManager);
            provider.Add(searchFolder);

            return provider;
        }

        /// <summary>
        /// viewProvider must be one returned by CreateViewProvider; any other type makes the cast
        /// throw InvalidCastException.
        /// </summary>
        void ISearchViewProvider.UpdateViewProvider(IViewProvider viewProvider, Folder searchFolder)
        {
            ((AggregatedViewProvider)viewProvider).ClearAndAdd(searchFolder);
        }

        Folder ISearchViewProvider.ResolvePath(string folderPath)
        {
            return accountManager.GetFolder(folderPath);
        }

        /// <summary>
        /// Returns the shared aggregate for a type in specialTypes; other types throw
        /// KeyNotFoundException.
        /// </summary>
        public Folder this[SpecialFolderType type] {
            get {
                lock (specialFolders) {
                    return specialFolders[type];
                }
            }
        }

        /// <summary>
        /// Chooses the folder an account contributes to an all-items aggregate: the IMAP All folder
        /// when it covers the item type, otherwise baseFolder, filtered to drop trash and spam when
        /// either exists.
        /// </summary>
        private Folder GetAllItemsFolder(
            IAccountWithFolder account, Folder baseFolder, ItemType itemType)
        {
            // GMail supports OR queries, so we will exclude junk & deleted items
            if (account is Protocols.Imap.ImapAccount) {
                Folder allFolder = account.GetSpecialFolder(SpecialFolderType.All, false);

                // Bitwise test that the All folder's type includes every flag in itemType; e.g. a
                // Mail request is met by an All folder whose Type includes Mail.
                if (allFolder is not null && (allFolder.Type & itemType) == itemType)
                    return allFolder;
            }

            Folder trashFolder = account.GetSpecialFolder(SpecialFolderType.Trash, false);
            Folder spamFolder = account.GetSpecialFolder(SpecialFolderType.Spam, false);

            // With neither folder there is nothing to exclude, so baseFolder is used unfiltered.
            if (trashFolder == null && spamFolder == null)
                return baseFolder;

            // Indexed attachments keep the unfiltered base folder; other types exclude items in
            // trash or spam, and either Oid may be null when that folder is missing.
            return (itemType == ItemType.IndexedAttachment) ?
                baseFolder :
                baseFolder.CreateFilteredFolder(
                    new QueryDefinition(
                        new ExcludeTrashAndSpamQuery(trashFolder?.Oid, spamFolder?.Oid)
                    ),
                    onlyIfFiltersSupported: false
                );
        }

        /// <summary>
        /// Builds a new, uncached attachment folder over a single account, using the same folder
        /// choice as the aggregates.
        /// </summary>
        public Folder AllIndexedAttachmentsFolder(IAccountWithFolder account)
        {
            return new Folder(FolderType.IndexedAttachment, this)
            {
                QueryTextAndFolders = new QueryTextAndFolders(
                    null,
                    new List<Folder> {
                        GetAllItemsFolder(account, account.FolderCache.AllItemFolder, ItemType.IndexedAttachment),
                    },
                    false,
                    true,
                    false
                )
            };
        }

        public Folder AllIndexedAttachmentsFolder(IEnumerable<IAccountWithFolder> accounts)
        {
            // Select is deferred, so GetAllItemsFolder runs each time this sequence is enumerated
            // rather than once here, unlike the ToList in the ItemType indexer.
            var folders = accounts.Select(a => GetAllItemsFolder(a, a.FolderCache.AllItemFolder, ItemType.IndexedAttachment));
            return new Folder(FolderType.IndexedAttachment, this)
            {
                QueryTextAndFolders = new QueryTextAndFolders(
                    null,
                    folders,
                    false,
                    true,
                    false
                )
            };
        }

        /// <summary>
        /// Lazily creates and caches the all-items aggregate for an item type from the accounts
        /// registered at that moment; later arrivals are added by RegisterRepository.
        /// </summary>
        public Folder this[ItemType itemType] {
            get {
                lock (allItemFolders) {
                    if (!allItemFolders.ContainsKey(itemType)) {
                        // IndexedAttachment spans all accounts; other item types only accounts
                        // that support them.
                        var accounts = itemType == ItemType.IndexedAttachment ? repositoryHelper.Accounts :
                            repositoryHelper.Accounts.Where(
                                a => AccountUtils.SupportsItemType(a, itemType)
                            );

                        var allFolders = new Folder(itemType, this)
                        {
                            QueryTextAndFolders = new QueryTextAndFolders(
                                null,
                                accounts.Select(a => GetAllItemsFolder(a, a.FolderCache.AllItemFolder, itemType)).ToList(),
                                false,
                                true,
                                false
                            )
                        };

                        // The Mail aggregate is cached as a filtered view that leaves out items
                        // from folders flagged Archived.
                        if (itemType == ItemType.Mail)
                            allFolders = allFolders.CreateFilteredFolder(
                                new QueryDefinition(
                                    new NotQuery(
                                        new FolderFlagsQuery(FolderFlags.Archived)
                                    )
                                ), 
                                onlyIfFiltersSupported: false
                            );

                        allItemFolders[itemType] = allFolders;
                    }

                    return allItemFolders[itemType];
                }
            }
        }
    }
}
