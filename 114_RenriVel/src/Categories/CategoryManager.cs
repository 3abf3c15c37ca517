/*
 * Keeps the application's tags (categories) in memory, keyed by name without regard to case, and
 * publishes add, refresh and remove events for views. ModifyCategory writes each change to the
 * repository and updates the caches. A rename also rewrites tag conditions in saved search folders
 * and renames the tag on items in every account with folders. Callers can group changes with
 * StartBatch, which holds refresh notifications until the outermost batch is disposed and then
 * raises them as one event. All cache and batch state is guarded by one lock object, which the
 * class re-enters when it calls its own locked methods.
 */
namespace RenriVel.Categories
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading;
    using RenriVel.Storage.Data;
    using RenriVel.Storage.Backup;
    using RenriVel.Protocols.OfflineAddressBook;
    using RenriVel.Storage.Application;
    using RenriVel.Storage;
    using RenriVel.Storage.Category;
    using RenriVel.Storage.Category.Data;
    using RenriVel.Resources.Storage.Application;
    using RenriVel.Accounts;
    using RenriVel.Accounts.Mail;
    using RenriVel.Common.UI;
    using RenriVel.Resources.Categories;
    using RenriVel.Storage.Exceptions;
    using RenriVel.Common.Interop;
    using RenriVel.Protocols.Gdata;
    using RenriVel.Accounts.Exceptions;
    using RenriVel.Storage.Application.Mail;
    using RenriVel.Storage.Query;
    using RenriVel.Storage.Query.TextConversion;
    using RenriVel.Utils.Text;
    using RenriVel.Storage.Attributes;
    using RenriVel.Storage.Application.Event;
    using RenriVel.Storage.Application.Task;
    using RenriVel.Storage.Application.Contact;
    using RenriVel.Storage.Application.Note;

    /// <summary>
    /// Class that stores all the tags represented by <seealso cref="Category"/> in the application level of
    /// the model.
    /// </summary>
    [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
    public sealed class CategoryManager : IEnumerable<CategoryItem>, IDisposable, ILiveBackupCapable
    {
        /// <summary>
        /// Guards the caches and batch fields. C# lock is re-entrant, so ModifyCategory can call
        /// GetCategory, TryGetCategory and itself while already holding it.
        /// </summary>
        private readonly object instanceLock = new object();
        /// <summary>
        /// Holds the stored tags keyed by name, ignoring case, so "Work" and "work" map to one
        /// entry. Lookups by name, shortcut and display name read this map.
        /// </summary>
        private readonly Dictionary<string, CategoryItem> storedCategoriesCache;
        /// <summary>
        /// Also ignores case. It holds the placeholder items that GetCategories creates for unknown
        /// names, and a rename moves its entry only when the old name is present.
        /// </summary>
        private readonly Dictionary<string, CategoryItem> allCategoriesCache;

        /// <summary>
        /// Sorted snapshot of storedCategoriesCache, built lazily. Null means it must be rebuilt,
        /// so code that changes names or priorities resets it to null.
        /// </summary>
        private List<CategoryItem> categoriesListCache = null;

        private DbCategoryRepository repository;
        private readonly DataStore dataStore;

        private readonly AccountManager accountManager;

        private RepositoryBackupTool backupTool;

        private bool isDisposed;

        internal CategoryManager(DataStore dataStore, AccountManager accountManager)
        {
            this.dataStore = dataStore;
            this.accountManager = accountManager;
            this.storedCategoriesCache = new Dictionary<string, CategoryItem>(StringComparer.InvariantCultureIgnoreCase);
            this.allCategoriesCache = new Dictionary<string, CategoryItem>(StringComparer.InvariantCultureIgnoreCase);
            this.backupTool = this.backupTool;
            this.repository = this.repository;
        }

        /// <summary>
        /// Sets the flag before disposing the repository, so a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (!this.isDisposed)
            {
                this.isDisposed = true;
                this.repository.Dispose();
            }
        }

        #region Events

        public event EventHandler<ItemEventArgs<CategoryItem>> NewItems;
        public event EventHandler<ItemEventArgs<CategoryItem>> RemoveItems;
        public event EventHandler<ItemPropertyChangedEventArgs<CategoryItem>> RefreshItems;

        /// <summary>
        /// Trigger <see cref="NewItems"/>.
        /// </summary>
        public void OnNewItems(ItemEventArgs<CategoryItem> args)
        {
            // Raises NewItems at once with the caller's arguments. It ignores any open batch.
            this.NewItems?.Invoke(this, args);
        }

        /// <summary>
        /// Trigger <see cref="RemoveItems"/>.
        /// </summary>
        public void OnRemoveItems(ItemEventArgs<CategoryItem> args)
        {
            this.RemoveItems?.Invoke(this, args);
        }

        /// <summary>
        /// Force a refresh of the contained items to their corresponding views.
        /// </summary>
        public void TriggerRefresh()
        {
            // Sends empty property and item lists as a signal that views should refresh
            // everything.
            this.RefreshItems?.Invoke(this, new ItemPropertyChangedEventArgs<CategoryItem>(Array.Empty<string>(), Enumerable.Empty<CategoryItem>()));
        }

        /// <summary>
        /// Force a refresh of the contained items to their corresponding views.
        /// </summary>
        /// <remarks>Prefer this overload instead of <see cref="TriggerRefresh()"/> to trigger minimal updates.</remarks>
        public void TriggerRefresh(IReadOnlyList<string> propertyNames, IEnumerable<CategoryItem> items)
        {
            this.RefreshItems?.Invoke(this, new ItemPropertyChangedEventArgs<CategoryItem>(propertyNames, items));
        }

        public void OnItemsRemoved(IEnumerable<CategoryItem> items)
        {
            this.RemoveItems?.Invoke(
                this,
                new ItemEventArgs<CategoryItem>(items));
        }

        public void OnItemsAdded(IEnumerable<CategoryItem> items)
        {
            this.NewItems?.Invoke(
                this,
                new ItemEventArgs<CategoryItem>(items));
        }

        /// <summary>
        /// Nesting depth of open batches. While it is above zero, ModifyCategory collects refresh
        /// data here instead of raising RefreshItems.
        /// </summary>
        private int batchOperationsCount = 0;
        private List<CategoryItem> batchAddItems;
        private HashSet<string> batchModifyFields;
        /// <summary>
        /// A set, so a tag changed several times within one batch appears once in the combined
        /// event.
        /// </summary>
        private HashSet<CategoryItem> batchModifyItems;
        private List<CategoryItem> batchDeleteItems;

        /// <summary>
        /// Each call increments the depth and returns a token whose Dispose decrements it. Nested
        /// batches release only when the outermost token is disposed.
        /// </summary>
        public IDisposable StartBatch()
        {
            lock (this.instanceLock)
            {
                this.batchOperationsCount++;
                return new BatchOperation(this);
            }
        }

        private class BatchOperation : IDisposable
        {
            private CategoryManager manager;

            public BatchOperation(CategoryManager manager)
            {
                this.manager = manager;
            }

            public void Dispose()
            {
                // Clearing the manager after the first release means disposing the same token
                // twice lowers the depth only once.
                manager?.ReleaseBatch();
                this.manager = null;
            }
        }

        private void ReleaseBatch()
        {
            ItemEventArgs<CategoryItem> addEvent = null;
            ItemPropertyChangedEventArgs<CategoryItem> modifyEvent = null;
            ItemEventArgs<CategoryItem> removeEvent = null;

            lock (this.instanceLock)
            {
                // An inner batch only lowers the depth. Pending data waits for the outermost
                // release.
                if (--this.batchOperationsCount > 0)
                    return;

                // Resets to zero so the count can never go negative.
                this.batchOperationsCount = 0;

                if (this.batchAddItems?.Count > 0)
                {
                    addEvent = new ItemEventArgs<CategoryItem>(this.batchAddItems);
                }

                if (this.batchModifyItems?.Count > 0)
                {
                    // Builds one event with the union of all changed fields and all changed items.
                    // For example, two tags changed by color and priority give the fields {color,
                    // priority} and both items.
                    modifyEvent = new ItemPropertyChangedEventArgs<CategoryItem>(this.batchModifyFields?.ToList() ?? new List<string>(), this.batchModifyItems.ToList());
                }

                if (this.batchDeleteItems?.Count > 0)
                {
                    removeEvent = new ItemEventArgs<CategoryItem>(this.batchDeleteItems);
                }

                // Clears the buffers inside the lock so the next batch starts empty, even while
                // the events below are still being handled.
                this.batchAddItems = null;
                this.batchModifyFields = null;
                this.batchModifyItems = null;
                this.batchDeleteItems = null;
            }

            // Handlers run outside the lock, in a fixed order: add, then refresh, then remove.
            if (addEvent != null)
                this.NewItems?.Invoke(this, addEvent);
            if (modifyEvent != null)
                this.RefreshItems?.Invoke(this, modifyEvent);
            if (removeEvent != null)
                this.RemoveItems?.Invoke(this, removeEvent);
        }
        #endregion

        #region Access
        /// <summary>
        /// Func that returns the first <see cref="Category"/> with the given <paramref name="shortcut"/> assigned or null if no tag with that shortcut was found.
        /// </summary>
        /// <param name="shortcut"></param>
        /// <returns></returns>
        public CategoryItem GetCategory(int shortcut)
        {
            // Zero means no shortcut, so it never matches a tag.
            if (shortcut == 0)
                return null;

            lock (this.instanceLock)
            {
                // Linear scan that returns the first match in dictionary order. ModifyCategory
                // keeps a nonzero shortcut on at most one tag.
                foreach (CategoryItem item in this.storedCategoriesCache.Values)
                {
                    if (item.Shortcut == shortcut)
                        return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Func that modifies the already existing <see cref="Category"/> with the given name.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="newName"></param>
        /// <param name="color"></param>
        /// <param name="shortcut"></param>
        /// <param name="priority"></param>
        /// <param name="types"></param>
        public void ModifyCategory(string name, string newName, int? color, int shortcut, int priority, ItemType types)
        {
            lock (this.instanceLock)
            {
                if (this.storedCategoriesCache.TryGetValue(name, out CategoryItem category))
                {
                    bool tagRenamed = false;
                    string oldName = category.Name;

                    List<string> modifyFields = new List<string>();

                    if (color != null)
                    {
                        // Keeps only the low 24 bits, so 0xFF123456 becomes 0x123456. The
                        // comparison below also ignores the top byte of the stored color.
                        color &= 0xFFFFFF;
                        if (category.WithoutColor)
                        {
                            // Remove invalid flag.
                            category.DataObject.Flags &= ~CategoryObjectFlags.InvalidColor;
                            modifyFields.Add("flags");
                        }
                        if (color != (category.Color & 0xFFFFFF))
                        {
                            category.DataObject.Color = color.Value;
                            modifyFields.Add("color");
                        }
                    }
                    else
                    {
                        // A null color marks the tag as having no color by setting the flag. It
                        // leaves the stored color value unchanged.
                        if (category.HasColor)
                        {
                            // Remove valid color
                            category.DataObject.Flags |= CategoryObjectFlags.InvalidColor;
                            modifyFields.Add("flags");
                        }
                    }

                    if (category.Shortcut != shortcut)
                    {
                        // Remove shortcut from other categories, because it can only be used for one.
                        if (shortcut != 0 && this.GetCategory(shortcut) is { } otherCategory)
                        {
                            this.ModifyCategory(otherCategory.Name, otherCategory.Name, otherCategory.Color, 0, otherCategory.Priority, otherCategory.ParentTypes);
                        }
                        category.DataObject.Shortcut = shortcut;
                        modifyFields.Add("shortcut");
                    }

                    if (category.Priority != priority)
                    {
                        category.DataObject.Priority = priority;
                        modifyFields.Add("priority");
                    }

                    if (category.ParentTypes != types)
                    {
                        category.DataObject.Flags &= ~CategoryObjectFlags.TypeCheckBits;
                        // Moves bits 1 to 6 of the type mask into the flag word. For example,
                        // types 0x06 becomes 0x06 << 16 = 0x60000 after the old type bits are
                        // cleared.
                        category.DataObject.Flags |= (CategoryObjectFlags)(((int)types & 0x7E) << 16);
                        if (!modifyFields.Contains("flags"))
                            modifyFields.Add("flags");
                    }

                    // The comparison is ordinal, so a change of case alone counts as a rename.
                    if (category.Name != newName)
                    {
                        if (string.IsNullOrEmpty(newName))
                            throw new CategoryNameException(Categories_UI.NameCanNotBeEmpty);
                        if (category.IsSystemCategory)
                            throw new CategoryNameException($"System tag {category.Name} cannot be renamed");

                        // Check if a tag with the same name already exists.
                        if (this.TryGetCategory(newName, out CategoryItem newNameItem))
                        {
                            if (!category.Equals(newNameItem))
                                throw new CategoryNameException(string.Format(Categories_UI.NameAlreadyExists, newName));
                        }

                        tagRenamed = true;

                        category.DataObject.Name = newName;
                        // A rename clears the explicit-types flag, so the flags field is always
                        // written along with the name.
                        category.DataObject.Flags &= ~CategoryObjectFlags.ExplicitTypes;
                        modifyFields.Add("name");
                        if (!modifyFields.Contains("flags"))
                            modifyFields.Add("flags");
                    }

                    // When nothing changed, the repository is not called and no event is raised.
                    if (modifyFields.Count > 0)
                    {
                        // The repository is written before the caches are re-keyed. If it throws,
                        // the caches keep the old name.
                        this.repository.ModifyItem(category.DataObject, modifyFields);

                        if (tagRenamed)
                        {
                            // Re-keys the cached entry under the new name. The same CategoryItem
                            // instance is kept, so references held elsewhere stay valid.
                            this.storedCategoriesCache.Remove(oldName);
                            this.storedCategoriesCache[newName] = category;
                            if (this.allCategoriesCache.Remove(oldName))
                                this.allCategoriesCache[newName] = category;

                            // The sorted snapshot is dropped on a rename or a priority change.
                            // Other changes leave the order as it is.
                            this.categoriesListCache = null;

                            // Runs while the lock is still held. It rewrites search-folder queries
                            // and item tags across accounts.
                            this.UpdateFoldersAfterRename(oldName, newName);
                        }
                        else if (modifyFields.Contains("priority"))
                        {
                            this.categoriesListCache = null;
                        }

                        // Outside a batch, the change is reported at once with only this tag's
                        // changed fields.
                        if (this.batchOperationsCount == 0)
                        {
                            this.RefreshItems?.Invoke(this, new ItemPropertyChangedEventArgs<CategoryItem>(modifyFields, category));
                        }
                        else
                        {
                            if (this.batchModifyFields == null)
                                this.batchModifyFields = new HashSet<string>();

                            foreach (string modifyField in modifyFields)
                                this.batchModifyFields.Add(modifyField);

                            (this.batchModifyItems ??= new HashSet<CategoryItem>()).Add(category);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks if a <see cref="Category"/> with the given <paramref name="localizedName"/> was already created.
        /// Categories are uniquely identified with their name.
        /// </summary>
        /// <param name="localizedName"></param>
        /// <param name="category"></param>
        /// <returns></returns>
        public bool TryGetCategoryByLocalizedName(string localizedName, [NotNullWhen(true)] out CategoryItem category)
        {
            // Null or empty input never matches, without taking the lock.
            if (string.IsNullOrEmpty(localizedName))
            {
                category = null;
                return false;
            }

            lock (this.instanceLock)
            {
                foreach (var kv in this.storedCategoriesCache)
                {
                    string displayName = kv.Value.DisplayName;
                    // Both comparisons are ordinal and case-sensitive, unlike the case-insensitive
                    // dictionary key. The display name is tried first, then the stored name.
                    if (string.Equals(displayName, localizedName) ||
                        // Backwards compatibility
                        string.Equals(kv.Value.Name, localizedName))
                    {
                        category = kv.Value;
                        return true;
                    }
                }

                category = null;
                return false;
            }
        }

        /// <summary>
        /// Checks if a <see cref="Category"/> with the given <paramref name="name"/> was already created.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="category"></param>
        public bool TryGetCategory(string name, [NotNullWhen(true)] out CategoryItem category)
        {
            if (!string.IsNullOrEmpty(name))
            {
                lock (this.instanceLock)
                {
                    // Case-insensitive lookup in the stored tags only. Placeholders made by
                    // GetCategories are not found here.
                    return this.storedCategoriesCache.TryGetValue(name, out category);
                }
            }

            category = null;
            return false;
        }

        public List<CategoryItem> GetCategories(IEnumerable<string> categoryNames)
        {
            List<CategoryItem> result = new List<CategoryItem>();

            lock (this.instanceLock)
            {
                // Returns one item per input name, in input order. An unknown name gets a
                // placeholder that is cached and reused on later calls.
                foreach (string name in categoryNames)
                {
                    if (this.allCategoriesCache.TryGetValue(name, out CategoryItem category))
                    {
                        result.Add(category);
                    }
                    else
                    {
                        // The placeholder gets a color derived from the name, with the top byte
                        // masked off. It has shortcut and priority 0 and ItemType.All. It is never
                        // added to storedCategoriesCache, so it is not listed or enumerated.
                        CategoryItem newItem = new CategoryItem(this.accountManager, name, (int)ColorPreset.GetPseudoRandomDefault(name).BaseColor.ToArgb() & 0xFFFFFF, 0, 0, false, false, false, ItemType.All);
                        this.allCategoriesCache[name] = newItem;
                        result.Add(newItem);
                    }
                }
            }

            return result;
        }

        public string GetLocalizedName(string name)
        {
            // Replaces spaces, slashes, backslashes and dollar signs with underscores before the
            // lookup. For example, "My Tag/x" becomes "My_Tag_x". A null name throws
            // NullReferenceException.
            return Categories_localization.GetLocalizedName(name.Replace(' ', '_').Replace('/', '_').Replace('\\', '_').Replace('$', '_'));
        }

        private void UpdateFoldersAfterRename(string oldName, string newName)
        {
            // Gathers the second-level subfolders under the search-folder account's root. If any
            // link in the chain is null, the sequence is empty.
            IEnumerable<Folder> subFolders = this.accountManager.SearchFolderAccount?.FolderCache?.AccountFolder?.Subfolders.SelectMany(x => x.Subfolders) ?? Enumerable.Empty<Folder>();

            // A cheap pre-filter on the query text: only queries that mention "tag:", in any case,
            // are tokenized.
            var searchFolders = subFolders.Where(x => x.QueryTextAndFolders?.Text?.Contains("tag:", StringComparison.OrdinalIgnoreCase) is true).ToList();

            List<(IComposedConditionItem, Token[])> tokensList = new List<(IComposedConditionItem, Token[])>();

            foreach (var folder in searchFolders)
            {
                try
                {
                    bool modified = false;
                    // The pair list is reused, so it is cleared for each folder.
                    tokensList.Clear();

                    string query = folder.QueryTextAndFolders?.Text;
                    if (query is null || string.IsNullOrWhiteSpace(query))
                    {
                        continue;
                    }

                    List<Token> tokens = QueryTextConverter.TokenizeSearch(folder.QueryTextAndFolders.Text);
                    foreach ((string[] keys, Token[] values) in QueryTextConverter.TokensToKeysValuesPairs(tokens))
                    {
                        var composedConditionalItem = QueryTextConverter.GetComposedConditionByKey(keys, folder.Type);
                        var query_sub = QueryTextConverter.TokensToSubQuery(composedConditionalItem, values);
                        // Only conditions that resolve to a category-name query and contain the
                        // old name, ignoring case, are rewritten. All other key and value pairs
                        // are kept as they were.
                        if (query_sub is CategoryNameQuery catName && catName.Values.Contains(oldName, StringComparer.InvariantCultureIgnoreCase))
                        {
                            // Drops every case variant of the old name and appends the new name as
                            // a quoted value. For example, tag:"Old" "Other" becomes tag:"Other"
                            // "New".
                            var values_new = catName.Values
                                .Where(c => !c.Equals(oldName, StringComparison.InvariantCultureIgnoreCase))
                                .Append(newName)
                                .Select(c => new Token(TokenType.QuotedValue, c));
                            tokensList.Add((composedConditionalItem, values_new.ToArray()));

                            modified = true;
                        }
                        else
                        {
                            tokensList.Add((composedConditionalItem, values));
                        }
                    }

                    // Unchanged queries keep their exact original text.
                    if (modified)
                    {
                        var sb = StringBuilderCache.Acquire();

                        foreach (var token in tokensList)
                        {
                            var keysPart = token.Item1;
                            var valuesPart = token.Item2;

                            if (sb.Length > 0)
                                sb.Append(' ');

                            // Omits the key only for a default condition in the first position.
                            // Later pieces always get a key, so they are not merged into the
                            // preceding value list.
                            if (!keysPart.IsDefault || sb.Length > 0)
                            {
                                QueryTextConverter.AppendConditionKey(sb, keysPart);
                                sb.Append(':');
                            }

                            sb.Append(QueryTextConverter.TokensToString(valuesPart));
                        }

                        string queryText = StringBuilderCache.GetStringAndRelease(sb);

                        var queryTextAndFolders = folder.QueryTextAndFolders;
                        // Replaces the whole object with the new text. The folder list and the
                        // archive, trash-and-spam and internal options are copied over.
                        folder.QueryTextAndFolders =
                            new QueryTextAndFolders(queryText,
                                queryTextAndFolders.Folders,
                                queryTextAndFolders.IncludeArchive,
                                queryTextAndFolders.IncludeTrashAndSpam,
                                queryTextAndFolders.IncludeInternal);
                    }
                }
                catch (NotImplementedException)
                {
                    continue;
                }
            }


            // After the search folders, the tag is renamed on stored items in each account that
            // has folders.
            foreach (IAccountWithFolder accountWithFolder in this.accountManager.AccountsWithFolders)
            {
                this.RenameCategoryForItems(oldName, newName, accountWithFolder);
            }
        }
        public void RenameCategoryForItems(string oldName, string newName, IAccountWithFolder account, bool noTypeCheck = false)
        {
            // Selects the account's items that carry the old tag name through a filtered view of
            // its all-items folder.
            var filter = new QueryDefinition(new CategoryNameQuery(oldName));
            Folder folder = account.FolderCache.AllItemFolder.CreateFilteredFolder(filter, false);

            // Unless noTypeCheck is set, the folder's item types are narrowed by the account's
            // category settings through FilterTypes. If no types remain, nothing is renamed.
            var types = noTypeCheck ? folder.Type : FilterTypes(folder.Type, account);

            if (types == FolderType.None)
                return;

            // Each item kind whose bit remains is renamed separately, through its own collection
            // on the filtered folder.
            if ((types & FolderType.Mail) != 0)
                folder.MailItems.RenameItemsCategory(folder.MailItems, oldName, newName);
            if ((types & FolderType.Event) != 0)
                folder.EventItems.RenameItemsCategory(folder.EventItems, oldName, newName);
            if ((types & FolderType.Task) != 0)
                folder.TaskItems.RenameItemsCategory(folder.TaskItems, oldName, newName);
            if ((types & FolderType.Contact) != 0)
                folder.ContactItems.RenameItemsCategory(folder.ContactItems, oldName, newName);
            if ((types & FolderType.Note) != 0)
                folder.NoteItems.RenameItemsCategory(folder.NoteItems, oldName, newName);
        }

        /// <summary>
        ///     Returns a cached list with all instances of <see cref="CategoryItem"/> sorted by their name.
        /// </summary>
        /// <returns></returns>
        public List<CategoryItem> GetInstanceList()
        {
            lock (this.instanceLock)
            {
                // Builds the sorted snapshot once and returns a copy on each call, so callers
                // cannot reorder or change the cached list.
                return (this.categoriesListCache ??= this.storedCategoriesCache.Values
                   .OrderBy(c => c, CategoryComparer.Instance)
                   .ToList())
                  .ToList();
            }
        }

        /// <summary>
        /// Returns an enumerator for the cached tag list descending by name.
        /// </summary>
        /// <returns>Enumerator of <see cref="CategoryItem"/> containing all cached tags.</returns>
        public IEnumerator<CategoryItem> GetEnumerator() => GetInstanceList().GetEnumerator();
        /// <summary>
        /// The non-generic enumerator delegates to the generic one, so both walk a fresh copy of
        /// the sorted list.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Returns the cached tags, in sorted order, whose ParentTypes share at least one bit with
        /// parentType. A parentType of zero yields an empty list.
        /// </summary>
        public IReadOnlyList<CategoryItem> this[ItemType parentType]
        {
            get
            {
                lock (this.instanceLock)
                {
                    // Fills the same snapshot that GetInstanceList uses, so either one can build
                    // it first.
                    this.categoriesListCache ??= this.storedCategoriesCache.Values
                        .OrderBy(c => c, CategoryComparer.Instance)
                        .ToList();

                    return this.categoriesListCache.Where(c => (c.ParentTypes & parentType) != 0).ToList();
                }
            }
        }
        #endregion

        #region Backup
        /// <summary>
        /// Delegates the whole backup to the repository backup tool, passing the cancellation token
        /// and progress callback through.
        /// </summary>
        public void DoLiveBackup(DataStore targetDataStore, CancellationToken token, TransferredSizeUpdated progressTracker)
        {
            this.backupTool.DoLiveBackup(targetDataStore, token, progressTracker);
        }

        /// <summary>
        /// The approximate size of the category database tracked or from the last backup operation.
        /// </summary>
        public long TotalSize => this.backupTool.TotalSize;
        #endregion

        #region Auxiliary methods
        /// <summary>
        /// Checks the account itself first, then its binding account's management account, then the
        /// management account of the account it is bound to. The first one found wins. The folder
        /// types are masked with the complement of that account's SupportedCategoryTypes. If none
        /// of the three applies, the types are returned unchanged.
        /// </summary>
        private static FolderType FilterTypes(FolderType types, IAccountWithFolder account)
        {
            if (account is IAccountWithCategoriesManagement categorizable)
            {
                ItemType unsupportedTypes = categorizable.SupportedCategoryTypes;
                types &= (FolderType)~(int)unsupportedTypes;
            }
            else if (account is IBindingAccount bindingAccount &&
                bindingAccount.CategoriesManagementAccount is { } managementAccount)
            {
                ItemType unsupportedTypes = managementAccount.SupportedCategoryTypes;
                types &= (FolderType)~(int)unsupportedTypes;
            }
            else if (account is IBindableAccount bindableAccount &&
                bindableAccount.BindingAccount is { } binAccount &&
                binAccount.CategoriesManagementAccount is { } boundManagementAccount)
            {
                ItemType unsupportedTypes = boundManagementAccount.SupportedCategoryTypes;
                types &= (FolderType)~(int)unsupportedTypes;
            }

            return types;
        }
        #endregion
    }
}
