/*
 * Keeps an in-memory view of the categories held in a category repository and keeps that view in
 * step with the repository, with the categories stored on items, and with saved search text. The
 * constructor fills a case-insensitive name cache, plus a display-name cache for categories whose
 * display name differs from their name. A list sorted by priority is built only when the
 * categories are enumerated, and it is dropped on any change. All cache reads and writes happen
 * under instanceLock. Add, remove and rename write to the caches and the repository and then walk
 * every account with folders to update the items. The repository's add, modify and remove events
 * are wrapped as Category objects and raised again, and backup work is passed to a
 * RepositoryBackupTool.
 */
using RenriVel.Storage.Backup;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using RenriVel.Storage.Data;
using System.Collections;
using RenriVel.Storage;
using System.Windows.Forms;
using RenriVel.Storage.Category.Data;
using Microsoft.Data.Sqlite;
using RenriVel.Storage.Application;
using RenriVel.Storage.Query;
using RenriVel.Accounts;
using System.Text;
using RenriVel.Accounts.Mail;
using RenriVel.Utils.Text;
using System.Diagnostics.CodeAnalysis;
using RenriVel.Utils;
using RenriVel.Storage.Query.TextConversion;

namespace RenriVel.Categories
{
    public sealed class CategoryManager : IEnumerable<Category>, IDisposable, ILiveBackupCapable
    {
        /// <summary>
        /// Source of the stored categories; it is also handed to each Category built from a
        /// repository item, so that Category can reach its storage.
        /// </summary>
        private IRepository<ICategoryRepositoryItem> repository;
        /// <summary>
        /// Culture that localizedCache was built for; when CultureChanger reports a different
        /// culture, lookups rebuild localizedCache before using it.
        /// </summary>
        private CultureInfo cachedCulture;
        /// <summary>
        /// Maps display name to category, only for categories whose display name differs from their
        /// name; it uses the default string comparer, so lookups are case-sensitive.
        /// </summary>
        private Dictionary<string, Category> localizedCache;
        /// <summary>
        /// Keyed by Name, ignoring case under the invariant culture; the other two caches are
        /// derived from its values.
        /// </summary>
        private readonly Dictionary<string, Category> categoriesNameCache;
        /// <summary>
        /// Ordered by Priority descending, then by ID; null means it must be rebuilt, and every
        /// change to the categories sets it back to null.
        /// </summary>
        private List<Category> categoriesListCache;
        private AccountManager accountManager;
        private readonly RepositoryBackupTool backupTool;

        /// <summary>
        /// Guards all three caches and cachedCulture; Monitor locks are re-entrant, so locked
        /// methods may call each other.
        /// </summary>
        private readonly object instanceLock = new object();

        public CategoryManager(DataStore dataStore, AccountManager accountManager)
        {
            repository = new DbCategoryRepository(dataStore, "");
            // The cast throws InvalidCastException if the repository does not implement
            // IBackupCapableRepository.
            backupTool = new RepositoryBackupTool(new List<IBackupCapableRepository>() { (IBackupCapableRepository)repository });

            this.accountManager = accountManager;
            // Captured before the caches are filled, so the display names stored below match the
            // culture recorded here.
            cachedCulture = CultureChanger.Instance.CurrentCulture;
            localizedCache = new Dictionary<string, Category>();
            categoriesNameCache = new Dictionary<string, Category>(StringComparer.InvariantCultureIgnoreCase);
            // Loads what the repository returns for a query with no conditions; each item is
            // wrapped in a Category bound to this repository.
            foreach (var c in repository.Find(new QueryDefinition(null, null, null)).Select(i => new Category(repository, i)))
            {
                // Names that differ only in case share one key, so the later item overwrites the
                // earlier one.
                categoriesNameCache[c.Name] = c;
                if (!string.Equals(c.DisplayName, c.Name))
                    localizedCache[c.DisplayName] = c;
            }

            // Subscribed only after the initial load, so loading raises none of this manager's
            // events.
            repository.AddedItems += new EventHandler<ItemEventArgs<ICategoryRepositoryItem>>(dataObject_AddedItems);
            repository.ModifiedItems += new EventHandler<ItemPropertyChangedEventArgs<ICategoryRepositoryItem>>(dataObject_ModifiedItems);
            repository.RemovedItems += new EventHandler<ItemEventArgs<ICategoryRepositoryItem>>(dataObject_RemovedItems);
        }

        /// <summary>
        /// Disposes the repository through its IDisposable implementation; the caches and event
        /// subscriptions are left as they are.
        /// </summary>
        public void Dispose()
        {
            ((IDisposable)repository).Dispose();
        }

        public event EventHandler<ItemEventArgs<Category>>? NewItems;

        public event EventHandler<ItemEventArgs<Category>>? RemoveItems;

        public event EventHandler<ItemPropertyChangedEventArgs<Category>>? RefreshItems;

        private void OnNewItems(ItemEventArgs<Category> args) => NewItems?.Invoke(this, args);

        private void OnRemoveItems(ItemEventArgs<Category> args) => RemoveItems?.Invoke(this, args);

        /// <summary>
        /// Under the lock, replaces each name-cache entry with the fresh wrapper before any handler
        /// runs, so handlers see the updated cache; the list cache is cleared only when at least
        /// one item arrives.
        /// </summary>
        private void OnRefreshItems(ItemPropertyChangedEventArgs<Category> args)
        {
            lock (instanceLock)
            {
                foreach (var d in args.Items)
                {
                    categoriesListCache = null;
                    categoriesNameCache[d.Name] = d;
                }
            }
            // Raised after the lock is released, so handlers run without holding instanceLock.
            RefreshItems?.Invoke(this, args);
        }

        /// <summary>
        /// Raises RefreshItems with no property names and no items, and leaves the caches
        /// untouched.
        /// </summary>
        public void TriggerRefresh()
        {
            RefreshItems?.Invoke(this, new ItemPropertyChangedEventArgs<Category>(Array.Empty<string>(), Enumerable.Empty<Category>()));
        }

        /// <summary>
        /// Only re-raises the event; the caches are not touched here, since AddCategory fills them
        /// itself. The Select is deferred, so each enumeration of the event's items builds new
        /// Category wrappers.
        /// </summary>
        private void dataObject_AddedItems(object sender, ItemEventArgs<ICategoryRepositoryItem> e)
        {
            OnNewItems(new ItemEventArgs<Category>(e.Items.Select(i => new Category(repository, i))));
        }

        private void dataObject_RemovedItems(object sender, ItemEventArgs<ICategoryRepositoryItem> e)
        {
            OnRemoveItems(new ItemEventArgs<Category>(e.Items.Select(i => new Category(repository, i))));
        }

        /// <summary>
        /// Goes through OnRefreshItems, which is the one repository event path that updates the
        /// name cache.
        /// </summary>
        private void dataObject_ModifiedItems(object sender, ItemPropertyChangedEventArgs<ICategoryRepositoryItem> e)
        {
            OnRefreshItems(new ItemPropertyChangedEventArgs<Category>(e.PropertyNames, e.Items.Select(i => new Category(repository, i))));
        }

        /// <summary>
        /// Linear scan of the name cache that returns the first category whose shortcut matches, in
        /// dictionary order, or null when none match.
        /// </summary>
        public Category? GetCategory(Keys shortcut)
        {
            lock (instanceLock)
            {
                foreach (Category c in categoriesNameCache.Values)
                {
                    if (c.Shortcut == shortcut)
                        return c;
                }
            }

            return null;
        }

        /// <summary>
        /// The new category is stored through the repository, and the first item the repository
        /// returns becomes its backing object. SQLite result code 19 (a constraint violation) is
        /// turned into a CategoryNameException carrying the duplicate-name message.
        /// </summary>
        public Category AddCategory(string name, Color color, Keys shortcut, ItemType parentTypes,
                                    int priority = 0, bool isUsedFirstTime = false, bool isLocalizable = false)
        {
            try
            {
                Category c = new Category(name, color, priority, shortcut, false, isLocalizable, isUsedFirstTime, parentTypes);
                lock (instanceLock)
                {
                    // Only the first returned item is used; if Add returns nothing, the category
                    // keeps its own data object and no repository is set on it.
                    foreach (var comp in repository.Add(new ICategoryRepositoryItem[] { c.dataObject }))
                    {
                        c.repository = repository;
                        c.dataObject = comp;
                        break;
                    }

                    // Cleared so that the next enumeration includes the new category in its sorted
                    // place.
                    categoriesListCache = null;
                    categoriesNameCache[c.Name] = c;
                    if (!string.Equals(c.DisplayName, c.Name))
                        localizedCache[c.DisplayName] = c;
                }

                return c;
            }
            catch (SqliteException ex) when (ex.SqliteErrorCode == 19)
            {
                throw new CategoryNameException(String.Format(Resources.Categories_base.NameAlreadyExists, name));
            }
        }

        /// <summary>
        /// Accepts only Category instances; any other ICategory returns false and changes nothing.
        /// The order is caches, then database, then items. True is returned even when the name was
        /// not in the cache.
        /// </summary>
        public bool RemoveCategory(ICategory category)
        {
            var realCat = category as Category;
            if (realCat is null)
                return false;

            lock (instanceLock)
            {
                // Remove the category from the cache

                categoriesListCache = null;
                categoriesNameCache.Remove(realCat.Name);
                string name = category.DisplayName;
                if (!string.Equals(name, realCat.Name))
                    localizedCache.Remove(name);
            }

            // Remove the category from the DB
            repository.Remove(new ICategoryRepositoryItem[] { realCat.dataObject });

            // Remove the category from the items
            foreach (IAccountWithFolder accountToCheck in accountManager.AccountsWithFolders)
            {
                // For each account, a folder filtered to items that carry this category name is
                // built, and the name is stripped from each item type flagged on that folder; the
                // flags are checked independently, so a folder with several types handles each
                // one.
                Folder folderToCheck = accountToCheck.FolderCache.AllItemFolder.CreateFilteredFolder(
                              new QueryDefinition(new CategoryNameQuery(realCat.Name)), false);
                if (folderToCheck.Type.HasFlag(ItemType.MailItem))
                    folderToCheck.MailItems.RemoveItemsCategories(folderToCheck.MailItems,
                                                                  new string[] { realCat.Name });

                if (folderToCheck.Type.HasFlag(ItemType.EventItem))
                    folderToCheck.EventItems.RemoveItemsCategories(folderToCheck.EventItems,
                                                                   new string[] { realCat.Name });

                if (folderToCheck.Type.HasFlag(ItemType.TaskItem))
                    folderToCheck.TaskItems.RemoveItemsCategories(folderToCheck.TaskItems,
                                                                  new string[] { realCat.Name });

                if (folderToCheck.Type.HasFlag(ItemType.ContactItem))
                    folderToCheck.ContactItems.RemoveItemsCategories(folderToCheck.ContactItems,
                                                                     new string[] { realCat.Name });

                if (folderToCheck.Type.HasFlag(ItemType.NoteItem))
                    folderToCheck.NoteItems.RemoveItemsCategories(folderToCheck.NoteItems,
                                                                  new string[] { realCat.Name });
            }

            return true;
        }

        /// <summary>
        /// Null or empty input returns false. Otherwise the exact display name is tried first, and
        /// then the name itself through the case-insensitive name cache. For example, a category
        /// named "Work" whose current display name is "Arbeit" is found by "Arbeit" and also by
        /// "work".
        /// </summary>
        public bool TryGetCategoryByLocalizedName(string localizedName, [NotNullWhen(true)] out Category? category)
        {
            if (string.IsNullOrEmpty(localizedName))
            {
                category = null;
                return false;
            }

            lock (instanceLock)
            {
                if (!CultureChanger.Instance.CurrentCulture.Equals(cachedCulture))
                {
                    // Rebuilt from scratch, sized to the previous entry count, so display names
                    // from the old culture do not stay behind.
                    localizedCache = new Dictionary<string, Category>(localizedCache.Count);
                    cachedCulture = CultureChanger.Instance.CurrentCulture;
                    foreach (Category c in categoriesNameCache.Values)
                    {
                        string dName = c.DisplayName;
                        if (!string.Equals(dName, c.Name))
                            localizedCache[dName] = c;
                    }
                }

                if (localizedCache.TryGetValue(localizedName, out category))
                    return true;

                // Calls TryGetCategory while already holding the lock, which is allowed because
                // the lock is re-entrant.
                return TryGetCategory(localizedName, ItemType.All, out category);
            }
        }

        /// <summary>
        /// Looks up the name in the case-insensitive name cache only; null or empty names return
        /// false with a null category.
        /// </summary>
        public bool TryGetCategory(string name, ItemType parentType, [NotNullWhen(true)] out Category? category)
        {
            if (string.IsNullOrEmpty(name))
            {
                category = null;
                return false;
            }

            bool foundInRealCategories;
            lock (instanceLock)
            {
                foundInRealCategories = categoriesNameCache.TryGetValue(name, out category);
            }

            return foundInRealCategories;
        }

        /// <summary>
        /// Keeps input order and duplicates. A name with no cached category gets a new placeholder
        /// Category(catName, 0), which is returned but never added to the caches.
        /// </summary>
        public List<Category> GetCategories(IEnumerable<string> categoryNames)
        {
            List<Category> res = new List<Category>();
            lock (instanceLock)
            {
                foreach (string catName in categoryNames)
                {
                    if (categoriesNameCache.TryGetValue(catName, out Category foundCat))
                        res.Add(foundCat);
                    else
                        res.Add(new Category(catName, 0));
                }
            }
            return res;
        }

        /// <summary>
        /// Renames the category in the caches, rewrites saved search texts that refer to the old
        /// name, and then renames the category on items in every account. A name already used by
        /// another category throws. Because the conflict check skips the category itself, a
        /// case-only rename such as "work" to "Work" is allowed.
        /// </summary>
        public void RenameCategory(Category category, string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new CategoryNameException(Resources.Categories_base.NameCanNotBeEmpty);

            string oldName;
            List<(IComposedConditionItem, Token[])> newConditionKeysValuesList;
            lock (instanceLock)
            {
                if (TryGetCategory(name, category.ParentTypes, out Category existingCategory) && !existingCategory.Equals(category))
                    throw new CategoryNameException(String.Format(Resources.Categories_base.NameAlreadyExists, name));
                else
                {
                    // Update cache:
                    oldName = category.Name;
                    // The old key is removed first, so the culture rebuild below and the re-add
                    // under the new name leave no stale entry.
                    categoriesNameCache.Remove(oldName);

                    // On a culture change the display-name cache is rebuilt without the category
                    // being renamed; otherwise only that category's old display-name entry is
                    // dropped. Either way it is added back after the rename.
                    if (!CultureChanger.Instance.CurrentCulture.Equals(cachedCulture))
                    {
                        localizedCache = new Dictionary<string, Category>(localizedCache.Count);
                        cachedCulture = CultureChanger.Instance.CurrentCulture;
                        foreach (Category c in categoriesNameCache.Values)
                        {
                            if (!c.Equals(category))
                            {
                                string dName = c.DisplayName;
                                if (!string.Equals(dName, c.Name))
                                    localizedCache[dName] = c;
                            }
                        }
                    }
                    else
                        localizedCache.Remove(category.DisplayName);

                    // The category is renamed between removal and re-insertion, so the cache keys
                    // come from the new Name and DisplayName.
                    category.Rename(name);

                    categoriesNameCache[category.Name] = category;
                    if (!string.Equals(category.DisplayName, category.Name))
                        localizedCache[category.DisplayName] = category;
                }
            }

            // Update QueryTextAndFolders
            List<Folder> queriesToUpdate = accountManager.SearchFolderAccount?.FolderCache?.AccountFolder?.Subfolders?.SelectMany(x => x.Subfolders)?.ToList() ?? Enumerable.Empty<Folder>().ToList();
            newConditionKeysValuesList = new List<(IComposedConditionItem, Token[])>();
            // Only folders whose query text contains "tag:" in any case are parsed.
            foreach (Folder folderToCheck in queriesToUpdate.Where(x => x.QueryTextAndFolders?.Text?.Contains("tag:", StringComparison.OrdinalIgnoreCase) is true))
            {
                // Each query text is tokenized into key/value pairs and every condition is
                // rebuilt. A category-name condition that lists the old name has that name
                // removed, ignoring case, and the new name appended, all as quoted tokens; for
                // example, values "a" and "Old" renamed to "New" become "a" and "New". A
                // NotImplementedException from the conversion skips that folder and leaves its
                // text unchanged.
                try
                {
                    // Get text and convert to an array of conditions
                    bool hasChanged = false;
                    // The list is reused across folders, so it is emptied before each folder's
                    // conditions are added.
                    newConditionKeysValuesList.Clear();
                    foreach ((string[] conditionKeys, Token[] valueTokens) in QueryTextConverter.TokensToKeysValuesPairs(QueryTextConverter.TokenizeSearch(folderToCheck.QueryTextAndFolders.Text)))
                    {
                        IComposedConditionItem condition = QueryTextConverter.GetComposedConditionByKey(conditionKeys, folderToCheck.Type);

                        if (QueryTextConverter.TokensToSubQuery(condition, valueTokens) is CategoryNameQuery tagNameQuery
                            && tagNameQuery.Values.Contains(oldName, StringComparer.InvariantCultureIgnoreCase))
                        {
                            // Replace category name
                            var newValues = tagNameQuery.Values.Where(c => !c.Equals(oldName, StringComparison.InvariantCultureIgnoreCase)).Append(category.Name);
                            newConditionKeysValuesList.Add((condition, newValues.Select(c => new Token(TokenType.QuotedValue, c)).ToArray()));
                            hasChanged = true;
                        }
                        else
                        {
                            // Keep the current condition and values
                            newConditionKeysValuesList.Add((condition, valueTokens));
                        }
                    }

                    // Compose new search text if it has changed
                    if (hasChanged)
                    {
                        // Compose new search text
                        StringBuilder sb = StringBuilderCache.Acquire();
                        foreach ((IComposedConditionItem condition, Token[] valueTokens) in newConditionKeysValuesList)
                        {
                            if (sb.Length > 0)
                                sb.Append(' ');

                            // The condition key is written unless the condition is the default one
                            // and comes first in the text.
                            if (!condition.IsDefault || sb.Length > 0)
                            {
                                QueryTextConverter.AppendConditionKey(sb, condition);
                                sb.Append(':');
                            }

                            sb.Append(QueryTextConverter.TokensToString(valueTokens));
                        }

                        // Set to folder
                        QueryTextAndFolders queryParameters = folderToCheck.QueryTextAndFolders;
                        // A new QueryTextAndFolders is assigned, keeping the folders and include
                        // flags and replacing only the text.
                        folderToCheck.QueryTextAndFolders = new QueryTextAndFolders(StringBuilderCache.GetStringAndRelease(sb), queryParameters.Folders, queryParameters.IncludeArchive, queryParameters.IncludeTrashAndSpam, queryParameters.IncludeInternal);
                    }
                }
                catch (NotImplementedException)
                {
                }
            }

            // Rename the category in the items
            foreach (IAccountWithFolder accountToCheck in accountManager.AccountsWithFolders)
            {
                // Items are found by the old name, which they still carry, and renamed per flagged
                // item type, as in RemoveCategory.
                Folder folderToCheck = accountToCheck.FolderCache.AllItemFolder.CreateFilteredFolder(
                              new QueryDefinition(new CategoryNameQuery(oldName)), false);
                if (folderToCheck.Type.HasFlag(ItemType.MailItem))
                    folderToCheck.MailItems.RenameItemsCategory(folderToCheck.MailItems, oldName, name);

                if (folderToCheck.Type.HasFlag(ItemType.EventItem))
                    folderToCheck.EventItems.RenameItemsCategory(folderToCheck.EventItems, oldName, name);

                if (folderToCheck.Type.HasFlag(ItemType.TaskItem))
                    folderToCheck.TaskItems.RenameItemsCategory(folderToCheck.TaskItems, oldName, name);

                if (folderToCheck.Type.HasFlag(ItemType.ContactItem))
                    folderToCheck.ContactItems.RenameItemsCategory(folderToCheck.ContactItems, oldName, name);

                if (folderToCheck.Type.HasFlag(ItemType.NoteItem))
                    folderToCheck.NoteItems.RenameItemsCategory(folderToCheck.NoteItems, oldName, name);
            }
        }

        /// <summary>
        /// Rebuilds the sorted list when needed and returns an enumerator over it. Changes replace
        /// the list by setting it to null instead of changing it, so an enumeration that is still
        /// running keeps reading the old list after the lock is released.
        /// </summary>
        public IEnumerator<Category> GetEnumerator()
        {
            lock (instanceLock)
            {
                if (categoriesListCache is null)
                    categoriesListCache = categoriesNameCache.Values.OrderByDescending(c => c.Priority).ThenBy(c => c.ID).ToList();
                return categoriesListCache.GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Returns a new list of the cached categories whose ParentTypes share at least one flag
        /// with parentType, keeping the cached order. For example, a category with
        /// MailItem|TaskItem is included for TaskItem but not for NoteItem.
        /// </summary>
        public IReadOnlyList<Category> this[ItemType parentType]
        {
            get
            {
                lock (instanceLock)
                {
                    if (categoriesListCache is null)
                        categoriesListCache = categoriesNameCache.Values.OrderByDescending(c => c.Priority).ThenBy(c => c.ID).ToList();
                    return categoriesListCache.Where(c => (c.ParentTypes & parentType) != ItemType.None)
                                              .ToList();
                }
            }
        }

        /// <summary>
        /// Passes straight to the backup tool, which covers only this manager's category
        /// repository.
        /// </summary>
        public void DoLiveBackup(DataStore targetDataStore, System.Threading.CancellationToken token, TransferredSizeUpdated progressTracker)
        {
            backupTool.DoLiveBackup(targetDataStore, token, progressTracker);
        }

        public long TotalSize => backupTool.TotalSize;
    }
}
