/*
 * Keeps the program's category list in a repository and mirrors it in memory, so lookups, renames,
 * removals and shortcut assignment do not hit storage. LoadAndIntialize must run first: it creates
 * the repository and backup tool, seeds defaults into a new database and fills the caches. Add,
 * modify and remove calls update the repository and caches under one lock, then raise NewItems,
 * RefreshItems or RemoveItems. While a batch from StartBatch is open, those events are collected
 * and raised once when the last batch handle is disposed. Renames and removals also carry into
 * item categories, search folder queries and per-category settings keys.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Collections;
using RenriVel.Resources.Categories;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage;
using RenriVel.Storage.Backup;
using RenriVel.Storage.Category.Data;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.Utils.Text;
using Microsoft.Data.Sqlite;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using Categories_localization = RenriVel.Resources.Storage.Application.Categories_localization;
using CategoryObjectFlags = RenriVel.Storage.Category.CategoryObjectFlags;

namespace RenriVel.Categories
{
    /// <summary>
    /// Enumerating the manager yields a sorted snapshot of the stored categories only; names
    /// created on the fly by GetCategories are not included.
    /// </summary>
    public sealed class CategoryManager : IEnumerable<CategoryItem>, IDisposable, ILiveBackupCapable
    {
		#region Synchronization

		/// <summary>
		/// Guards the caches, the batch counter and the batch collections. Methods that hold it
		/// call GetCategory, ModifyCategory and TryGetCategory, which take it again, so those
		/// nested calls rely on the lock being re-entrant on the same thread.
		/// </summary>
		private readonly Lock instanceLock = new();

		#endregion Synchronization

		#region Private Fields

		/// <summary>
		/// Assigned in LoadAndIntialize; every member that reads or writes categories, and Dispose,
		/// need that call first.
		/// </summary>
		private DbCategoryRepository repository;
        /// <summary>
        /// Categories that exist in the repository, keyed case-insensitively by name, so "work" and
        /// "Work" are the same entry. GetCategory, TryGetCategory, the shortcut checks and the
        /// sorted list all read from here.
        /// </summary>
        private readonly Dictionary<string, CategoryItem> storedCategoriesCache;
        /// <summary>
        /// Superset of the stored cache that also holds unsaved categories which GetCategories
        /// creates for names it does not know. Returning the same instance for a repeated name
        /// keeps its color stable.
        /// </summary>
        private readonly Dictionary<string, CategoryItem> allCategoriesCache;
        /// <summary>
        /// Lazily built sorted list of stored categories; it is set to null whenever an add,
        /// removal, rename or priority change could alter membership or order.
        /// </summary>
        private List<CategoryItem> categoriesListCache;

        private readonly DataStore dataStore;
        private readonly AccountManager accountManager;
        private readonly RenriVel.Settings.Settings settings;

        /// <summary>
        /// Wraps the repository for live backup; DoLiveBackup and TotalSize delegate to it.
        /// </summary>
        private RepositoryBackupTool backupTool;

        /// <summary>
        /// Nesting depth of open batches. Zero means events are raised immediately; above zero they
        /// are gathered in the batch collections below.
        /// </summary>
        private int batchOperationsCount;
        /// <summary>
        /// The batch collections stay null until the first change in a batch needs them, and are
        /// reset to null after the batch is released.
        /// </summary>
        private List<CategoryItem> batchAddItems;
        /// <summary>
        /// Union of changed field names over every modification in the batch. Being a set, "color"
        /// changed on two categories is listed once.
        /// </summary>
        private HashSet<string> batchModifyFields;
        private HashSet<CategoryItem> batchModifyItems;
        private List<CategoryItem> batchDeleteItems;
        /// <summary>
        /// Keyed by the new name, so a category renamed twice in one batch keeps only the entry for
        /// its latest name.
        /// </summary>
        private Dictionary<string, string> batchNewNameToOldName; // newName -> oldName tracking

        private bool isDisposed;

		#endregion Private Fields

		#region Internal Constructors

		/// <summary>
		/// Only stores its dependencies and builds the empty caches; no repository access happens
		/// until LoadAndIntialize.
		/// </summary>
		internal CategoryManager(DataStore dataStore, AccountManager accountManager, RenriVel.Settings.Settings settings)
        {
            this.dataStore = dataStore;
            this.accountManager = accountManager;
            this.settings = settings;

            storedCategoriesCache = new(StringComparer.OrdinalIgnoreCase);
            allCategoriesCache = new(StringComparer.OrdinalIgnoreCase);

			// Non-null suppression; both fields receive real objects in LoadAndIntialize.
			backupTool = default!;
			repository = default!;
		}

		#endregion Internal Constructors

		#region Public Methods

		/// <summary>
		/// Holds the instance lock for the whole load, so other callers of locked members wait
		/// until the caches are filled.
		/// </summary>
		public void LoadAndIntialize(ManualResetEventSlim lockSetEvent) {

            lock (instanceLock) // Thread-safe initialization
            {
				// Signalled as soon as the lock is taken, letting a waiting thread continue
				// knowing any later call on this manager will queue behind the load.
				lockSetEvent.Set();

				// A fresh repository reports InitialDbVersion 0, which is what triggers the
				// default seeding below.
				repository = new(dataStore);

                backupTool = new RepositoryBackupTool(new List<IBackupCapableRepository> { repository });

                // Initialize database with default categories if first time
                if (repository.InitialDbVersion == 0)
                {
                    // CategoryObjectFlags.Fixed equals 0x2000A, CategoryObjectFlags.Default equals 0x3E000A
                    var defaultRepositoryCategories = new[]
                    {
						new CategoryRepositoryItem(CategoryObjectFlags.Fixed, "Work",           0x4FAD00, 0, 0),
                        new CategoryRepositoryItem(CategoryObjectFlags.Default, "Home",         0xC03200, 0, 0),
                        new CategoryRepositoryItem(CategoryObjectFlags.Default, "Personal",     0x9D5900, 0, 0),
                        new CategoryRepositoryItem(CategoryObjectFlags.Default, "School",       0x833CA6, 0, 0),
                        new CategoryRepositoryItem(CategoryObjectFlags.Default, "Important",    0xFFD700, 0, 0),
						new CategoryRepositoryItem(CategoryObjectFlags.Fixed, "Newsletter",     0xB28300, 0, 0),
						new CategoryRepositoryItem(CategoryObjectFlags.Fixed, "Promotion",      0x2300A4, 0, 0),
						new CategoryRepositoryItem((CategoryObjectFlags)0x3C0003, "Business",   0x37C7FF, 0, 0),
                        new CategoryRepositoryItem((CategoryObjectFlags)0x3C0002, "Fun",              0x217F38, 0, 0),
                        new CategoryRepositoryItem((CategoryObjectFlags)0x3C0002, "Sport",            0x3B2C44, 0, 0),
						new CategoryRepositoryItem((CategoryObjectFlags)0x280003, "Vacation",         0x979797, 0, 0),
						new CategoryRepositoryItem((CategoryObjectFlags)0x80003, "Must Attend",       0xC74D22, 0, 0),
                        new CategoryRepositoryItem((CategoryObjectFlags)0x100003, "Travel Required",  0x0DA2A3, 0, 0),
                        new CategoryRepositoryItem((CategoryObjectFlags)0x380003, "Needs Preparation", 0xAA6040, 0, 0),
                        new CategoryRepositoryItem((CategoryObjectFlags)0x80003, "Birthday",          0x005E95, 0, 0),
                        new CategoryRepositoryItem((CategoryObjectFlags)0x3C0003, "Phone Call",       0xB18400, 0, 0),

						// Custom Outlook categories
                        new CategoryRepositoryItem((CategoryObjectFlags)0x2, "Competition",       0xA986F4, 0, 0),
                        new CategoryRepositoryItem((CategoryObjectFlags)0x2, "Favorites",         0x7FB210, 0, 0),
						new CategoryRepositoryItem((CategoryObjectFlags)0x2, "Gifts",             0x2800A7, 0, 0),
						new CategoryRepositoryItem((CategoryObjectFlags)0x2, "Goals/Objectives",  0x0DA2A3, 0, 0),
						new CategoryRepositoryItem((CategoryObjectFlags)0x2, "Holiday",           0x979797, 0, 0),
						new CategoryRepositoryItem((CategoryObjectFlags)0x2, "Holiday Cards",     0x979797, 0, 0),
						new CategoryRepositoryItem((CategoryObjectFlags)0x40002, "Hot Contacts",  0x7FB210, 0, 0),
						new CategoryRepositoryItem((CategoryObjectFlags)0x100002, "Ideas",        0xE63900, 0, 0),
						new CategoryRepositoryItem((CategoryObjectFlags)0x2, "International",     0xE6AC00, 0, 0),
						new CategoryRepositoryItem((CategoryObjectFlags)0x40002, "Key Customer",  0xAF0000, 0, 0),
						new CategoryRepositoryItem((CategoryObjectFlags)0x2, "Miscellaneous",     0x303135, 0, 0),
						new CategoryRepositoryItem((CategoryObjectFlags)0x2, "Phone Calls",       0xB18400, 0, 0),
						new CategoryRepositoryItem((CategoryObjectFlags)0x2, "Status",            0x80CFF4, 0, 0),
						new CategoryRepositoryItem((CategoryObjectFlags)0x2, "Strategies",        0xA986F4, 0, 0),
						new CategoryRepositoryItem((CategoryObjectFlags)0x40002, "Suppliers",     0xE6AC00, 0, 0),
						new CategoryRepositoryItem((CategoryObjectFlags)0x2, "Time and Expenses", 0xE63900, 0, 0),
						new CategoryRepositoryItem((CategoryObjectFlags)0x2, "VIP",               0xAF0000, 0, 0),
						new CategoryRepositoryItem((CategoryObjectFlags)0x2, "Waiting",           0x80CFF4, 0, 0)
					};

                    // Passing this as the first argument matches the other Add and Remove calls on
                    // the repository.
                    repository.Add(this, defaultRepositoryCategories);
                }

                // Reads every stored row and wraps each one before filtering, so rows flagged for
                // deletion are still seen here.
                var storedList = repository.Find().Select(item => new CategoryItem(accountManager, item)).ToList();

                foreach (var category in storedList)
                {
                    // Handle marked-for-deletion categories
                    if (category.Flags.HasFlag(CategoryObjectFlags.DoDelete))
                    {
                        // Rows flagged DoDelete are removed now and never enter either cache.
                        repository.Remove(this, new[] { category.DataObject });
                    }
                    else
                    {
                        // Clean up transient flags
                        category.DataObject.Flags &= ~(CategoryObjectFlags)0x60;
                        // Both caches receive the same instance, so an update through one is
                        // visible through the other.
                        storedCategoriesCache[category.Name] = category;
                        allCategoriesCache[category.Name] = category;
                    }
                }
            }
        }

        /// <summary>
        /// Idempotent through isDisposed; only the repository is released, and the caches and
        /// events stay as they are.
        /// </summary>
        public void Dispose()
        {
            if (!isDisposed)
            {
                isDisposed = true;
                repository.Dispose();
            }
        }

		#endregion Public Methods

		#region Public Events

		/// <summary>
		/// Raised outside the instance lock by the add, modify, remove and batch paths, so handlers
		/// may call back into the manager.
		/// </summary>
		public event EventHandler<ItemEventArgs<CategoryItem>>? NewItems;
        public event EventHandler<ItemEventArgs<CategoryItem>>? RemoveItems;
        public event EventHandler<ItemPropertyChangedEventArgs<CategoryItem>>? RefreshItems;

		#endregion Public Events

		#region Public Methods

		/// <summary>
		/// Raises NewItems directly and ignores any open batch; AddCategory only reaches it when no
		/// batch is open.
		/// </summary>
		public void OnNewItems(ItemEventArgs<CategoryItem> args)
        {
            NewItems?.Invoke(this, args);
        }

        public void OnRemoveItems(ItemEventArgs<CategoryItem> args)
        {
            RemoveItems?.Invoke(this, args);
        }

        public void TriggerRefresh()
        {
            RefreshItems?.Invoke(this, new ItemPropertyChangedEventArgs<CategoryItem>([], []));
        }

        /// <summary>
        /// Lets outside code raise RefreshItems. A rename map is honoured only when "name" is among
        /// the property names; otherwise plain property-change arguments are sent and the map is
        /// dropped.
        /// </summary>
        public void TriggerRefresh(IReadOnlyList<string> propertyNames, IEnumerable<CategoryItem> items, IReadOnlyDictionary<string, string>? newNameToOldName)
        {
            ItemPropertyChangedEventArgs<CategoryItem> args;
            // Check if this is a rename event
            if (newNameToOldName is { Count: > 0 } && propertyNames.Contains("name"))
            {
                // Handlers can test for CategoryRenamedEventArgs to learn the old name of each
                // renamed category.
                args = new CategoryRenamedEventArgs(propertyNames, items, newNameToOldName);
            }
            else
            {
                args = new ItemPropertyChangedEventArgs<CategoryItem>(propertyNames, items);
            }

            RefreshItems?.Invoke(this, args);
        }

        /// <summary>
        /// Like OnItemsAdded, raises the event at once and bypasses batch collection.
        /// </summary>
        public void OnItemsRemoved(IEnumerable<CategoryItem> items)
        {
            RemoveItems?.Invoke(this, new ItemEventArgs<CategoryItem>(items));
        }

        public void OnItemsAdded(IEnumerable<CategoryItem> items)
        {
            NewItems?.Invoke(this, new ItemEventArgs<CategoryItem>(items));
        }

        /// <summary>
        /// Start batch operations mode. All events will be suspended until EndBatch is called.
        /// </summary>
        /// <returns>IDisposable that ends batch mode when disposed</returns>
        public IDisposable StartBatch()
        {
            // Nested StartBatch calls only raise the counter; events are released when the count
            // falls back to zero.
            lock (instanceLock)
            {
                batchOperationsCount++;
                // Each handle calls ReleaseBatch at most once, so every StartBatch needs exactly
                // one matching Dispose.
                return new BatchOperation(this);
            }
        }

        /// <summary>
        /// End batch operations mode and fire tracked events
        /// </summary>
        private void ReleaseBatch()
        {
            // The argument objects are built inside the lock but invoked after it, so handlers
            // never run while the lock is held.
            ItemEventArgs<CategoryItem>? newEvent = null;
            ItemPropertyChangedEventArgs<CategoryItem>? refreshEvent = null;
			ItemEventArgs<CategoryItem>? removeEvent = null;

			lock (instanceLock)
            {
                // Example: two nested batches leave the count at 2; the first release drops it to
                // 1 and returns, and the second drops it to 0 and raises the events.
                if (--batchOperationsCount >= 1) return;

				batchOperationsCount = 0;

				// Fire consolidated events
				if (batchAddItems is { Count: > 0 })
                {
					// The collected list is handed to the event arguments directly, which is safe
					// because the field is reset to null below and no longer written.
					newEvent = new ItemEventArgs<CategoryItem>(batchAddItems);
				}

				if (batchModifyItems is { Count: > 0 })
				{
					// Check if we have renamed items
					if (batchNewNameToOldName is { Count: > 0 })
					{
						// Copies of the field set, item set and rename map are taken, so clearing
						// the batch state afterwards does not empty the event data.
						refreshEvent = new CategoryRenamedEventArgs(
							batchModifyFields?.ToList() ?? [],
							batchModifyItems.ToList(),
							batchNewNameToOldName.ToDictionary().AsReadOnly());
					}
					else
					{
						refreshEvent = new ItemPropertyChangedEventArgs<CategoryItem>(
							batchModifyFields?.ToList() ?? [],
							batchModifyItems.ToList());
					}
				}

				if (batchDeleteItems is { Count: > 0 })
				{
					removeEvent = new ItemEventArgs<CategoryItem>(batchDeleteItems);
				}

				// Clear batch state
				batchAddItems = null;
                batchModifyFields = null;
                batchModifyItems = null;
                batchDeleteItems = null;
                batchNewNameToOldName = null;
            }

            // Fire events outside of lock to avoid deadlocks
            if (newEvent != null) NewItems?.Invoke(this, newEvent);
			// Events go out in the order added, modified, removed, each at most once per batch.
			if (refreshEvent != null) RefreshItems?.Invoke(this, refreshEvent);
			if (removeEvent != null) RemoveItems?.Invoke(this, removeEvent);
		}

		/// <summary>
		/// Shortcut 0 means "no shortcut" and never matches. Otherwise the stored categories are
		/// scanned linearly and the first one found with that shortcut is returned.
		/// </summary>
		public CategoryItem? GetCategory(int shortcut)
        {
            if (shortcut == 0) return null;

            lock (instanceLock)
            {
                // Only stored categories are searched; on-the-fly entries from GetCategories
                // always have shortcut 0.
                foreach (var category in storedCategoriesCache.Values)
                {
                    if (category.Shortcut == shortcut)
                    {
                        return category;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Persists a new category and returns the instance read back from the repository. It
        /// rejects a name already stored, ignoring case, and takes the shortcut away from any
        /// category that held it.
        /// </summary>
        public CategoryItem AddCategory(string name, int color, int shortcut, ItemType parentTypes, int priority = 0, bool isUsedFirstTime = false, bool isLocalizable = false)
        {
            try
            {
                bool shouldFireEvent = false;
                // This first instance only supplies the data object for the insert; it is replaced
                // by the stored result below.
                var category = new CategoryItem(accountManager, name, color, priority, shortcut, false, isLocalizable, isUsedFirstTime, parentTypes);

                lock (instanceLock)
                {
                    // Check if category already exists
                    if (storedCategoriesCache.TryGetValue(name, out _))
                    {
                        // The cache check catches duplicates that differ only in case, since the
                        // dictionary ignores case.
                        throw new CategoryNameException(string.Format(Categories_UI.NameAlreadyExists, name));
                    }

                    // The repository returns the stored objects; the first one, with whatever it
                    // filled in, becomes the returned category.
                    category = new CategoryItem(accountManager, repository.Add(this, new[] { category.DataObject }).First());

                    // Outlook has only one category per shortcut, so we need to reset the shortcut of the other category with the same shortcut
                    if (shortcut != 0)
                    {
                        // The new category is not yet in storedCategoriesCache, so this search can
                        // only find a different category holding the same shortcut, which is then
                        // rewritten with shortcut 0.
                        CategoryItem? c = GetCategory(shortcut);
                        if (c != null)
                        {
                            ModifyCategory(c.Name, c.Name, c.Color, 0, c.Priority, c.ParentTypes);
                        }
                    }

                    // Invalidate sorted cache after adding
                    categoriesListCache = null;
                    // Added to the stored cache only after the shortcut handover, so the search
                    // above cannot find the new category itself.
                    storedCategoriesCache[category.Name] = category;

                    // always update allCategoriesCache to keep sync, only adding a new cache when the category is new, as categories in the cache are never removed
                    if (allCategoriesCache.TryGetValue(category.Name, out var existingCategory))
                    {
                        // If the name was known from GetCategories, that instance is updated in
                        // place, so code already holding it sees the stored color and flags.
                        existingCategory.Update(category);
                    }
                    else
                    {
                        allCategoriesCache[category.Name] = category;
                    }

                    // In a batch the category is collected instead; the event is raised after the
                    // lock is released.
                    if (batchOperationsCount == 0)
                    {
                        shouldFireEvent = true;
                    }
                    else
                    {
                        (batchAddItems ??= []).Add(category);
                    }
                }

                if (shouldFireEvent)
                {
                    // If the insert hits SQLite error 19, a constraint violation, the catch below
                    // turns it into the same CategoryNameException the cache check throws.
                    OnNewItems(new ItemEventArgs<CategoryItem>(category));
                }

                return category;
            }
            catch (SqliteException sqliteException) when (sqliteException.SqliteErrorCode == /*SQLITE_CONSTRAINT*/ 19)
            {
                // Database constraint violation (unique constraint on name)
                throw new CategoryNameException(string.Format(Categories_UI.NameAlreadyExists, name));
            }
        }

        /// <summary>
        /// Applies only the differences between the arguments and the stored category, writes just
        /// those fields, and raises one refresh or rename event. An unknown name is ignored without
        /// error, and a null color switches the category to "without color".
        /// </summary>
        public void ModifyCategory(string name, string newName, int? color, int shortcut, int priority, ItemType types)
        {
            lock (instanceLock)
            {
                // The lookup ignores case, while the rename test below compares ordinally, so
                // changing only the letter case of a name counts as a rename.
                if (!storedCategoriesCache.TryGetValue(name, out CategoryItem? category))
                {
                    return; // Category doesn't exist
                }

                bool nameChanged = false;
                string oldName = category.Name;
                var modifiedFields = new List<string>();

                // Handle white color flag (remove it if we're setting a normal color)
                if (color.HasValue)
                {
					// Example: 0x12FFD700 becomes 0xFFD700, so a value differing only in its top
					// byte from the stored color is not saved as a change.
					int normalizedColorValue = color.Value & 0xFFFFFF; // Strip upper 8 bits for comparison
					if (category.WithoutColor)
                    {
                        category.DataObject.Flags &= ~CategoryObjectFlags.WithoutColor;
                        modifiedFields.Add("flags");
                    }
                    if (normalizedColorValue != (category.Color & 0xFFFFFF)) // Normalize for comparison
					{
						category.DataObject.Color = normalizedColorValue;
						modifiedFields.Add("color");
					}
                }
                else if (category.HasColor)
                {
                    // The stored color is kept; only the flag changes, so giving a color back
                    // later restores a color again.
                    category.DataObject.Flags |= CategoryObjectFlags.WithoutColor;

					modifiedFields.Add("flags");
				}

				// Handle shortcut changes
				if (category.Shortcut != shortcut)
                {
                    // The same shortcut handover as in AddCategory. The current category cannot be
                    // the one found, because its own shortcut differs from the new one.
                    if (shortcut != 0)
                    {
                        CategoryItem? c = GetCategory(shortcut);
                        if (c != null)
                        {
                            // This nested call runs under the same lock and, in a batch, adds the
                            // other category to the batch as well.
                            ModifyCategory(c.Name, c.Name, c.Color, 0, c.Priority, c.ParentTypes);
                        }
                    }

                    category.DataObject.Shortcut = shortcut;
                    modifiedFields.Add("shortcut");
                }

                // Handle priority changes
                if (category.Priority != priority)
                {
                    category.DataObject.Priority = priority;
                    modifiedFields.Add("priority");
                }

                // Handle type changes
                if (category.ParentTypes != types)
                {
                    // Item types occupy the flag bits from bit 16 upward. All of them are cleared
                    // first, so types removed by the caller do not stay set.
                    category.DataObject.Flags &= ~(CategoryObjectFlags)((int)ItemType.All << 16);
                    // Example: types that are bit 0 and bit 2 of ItemType become flag bits 16 and
                    // 18. Masking with All drops any type bits outside that range.
                    category.DataObject.Flags |= (CategoryObjectFlags)((int)(types & ItemType.All) << 16);
					if (!modifiedFields.Contains("flags")) modifiedFields.Add("flags");
				}

				// Handle name changes
				if (category.Name != newName)
                {
                    if (string.IsNullOrEmpty(newName))
                    {
                        throw new CategoryNameException(Categories_UI.NameCanNotBeEmpty);
                    }

                    // Checked before the duplicate test, so a system category cannot be renamed
                    // even to a free name.
                    if (category.IsSystemCategory)
                    {
                        throw new CategoryNameException($"System tag {category.Name} cannot be renamed");
                    }

                    // Check if target name already exists
                    if (TryGetCategory(newName, out CategoryItem? existingCategory) && !category.Equals(existingCategory))
                    {
                        throw new CategoryNameException(string.Format(Categories_UI.NameAlreadyExists, newName));
                    }

                    // The duplicate test above allows the target name to belong to this category
                    // itself, which is the case-only rename.
                    nameChanged = true;
                    category.DataObject.Name = newName;
                    // A completed rename clears any pending-rename marker, which is why "flags" is
                    // saved along with "name".
                    category.DataObject.Flags &= ~CategoryObjectFlags.PendingRename;

                    modifiedFields.Add("name"); // Mark name field as modified
                    if (!modifiedFields.Contains("flags")) modifiedFields.Add("flags");
                }

                // Save changes if anything actually changed
                if (modifiedFields.Count > 0)
                {
                    // A single write covers every changed field; if nothing differs, the
                    // repository is not touched and no event is raised.
                    repository.ModifyItem(category.DataObject, [.. modifiedFields]);

                    if (nameChanged)
                    {
						// Name changed, update cache keys
						storedCategoriesCache.Remove(oldName);
                        // Removing before adding matters when old and new names differ only in
                        // case: both address the same dictionary slot, and the entry ends up under
                        // the new spelling.
                        storedCategoriesCache[newName] = category;

                        // Update all categories cache key
                        if (allCategoriesCache.Remove(oldName))
                        {
                            // Re-keyed only when the old key was present, so the shared instance
                            // stays reachable under its new name.
                            allCategoriesCache[newName] = category;
                        }

                        categoriesListCache = null;

                        // Update search folders that reference this category by name
                        UpdateSearchFoldersAfterRename(oldName, newName);
                    }
                    else if (modifiedFields.Contains("priority"))
                    {
                        // Invalidate cache only when the sorting order is changed
                        categoriesListCache = null;
                    }

                    // Without a batch the event is raised while still holding the lock, unlike
                    // AddCategory and RemoveCategory.
                    if (batchOperationsCount == 0)
					{
						// No batching - fire immediately
						if (nameChanged)
						{
							// Category renamed - create rename event with old name mapping
							RefreshItems?.Invoke(this, new CategoryRenamedEventArgs(modifiedFields, new[] { category }, new Dictionary<string, string>
							{
								[category.Name] = oldName
							}));
						}
						else
						{
							// Only the fields that changed are reported, so a handler can skip
							// work for unchanged properties.
							RefreshItems?.Invoke(this, new ItemPropertyChangedEventArgs<CategoryItem>(modifiedFields, category));
						}
					}
					else
					{
						// Batch mode - collect changes
						if (batchModifyFields == null)
							batchModifyFields = [];

						// Adds to a set, so fields repeated across several modifications in one
						// batch collapse to one entry.
						foreach (var field in modifiedFields)
						{
							batchModifyFields.Add(field);
						}

						(batchModifyItems ??= []).Add(category);

						// Track category renames
						if (nameChanged)
						{
							// Keyed by the current name, which after the rename above is already
							// the new name.
							batchNewNameToOldName ??= [];

							batchNewNameToOldName[category.Name] = oldName;
						}
					}
				}
			}
        }

        /// <summary>
        /// Removes a stored category, its settings entry and its name from all items. It returns
        /// false for a blank name or an unknown category, and true once the cleanup has run.
        /// </summary>
        public bool RemoveCategory(string name)
        {
            if (!string.IsNullOrWhiteSpace(name))
            {
				bool shouldFireEvent = false;

				CategoryItem? category;
                lock (instanceLock)
                {
                    // The Remove overload returns the stored instance, whose exact spelling is
                    // used for the cleanup below.
                    if (!storedCategoriesCache.Remove(name, out category))
                    {
                        return false; // Category doesn't exist
                    }

                    allCategoriesCache.Remove(name);
                    categoriesListCache = null; // Invalidate sorted cache
                    // The repository write happens inside the lock, before the category is
                    // stripped from any items.
                    repository.Remove(this, new[] { category.DataObject });
                    // Example: removing "work" when the stored name is "Work" cleans settings and
                    // items using "Work".
                    name = category.Name; // Use actual name for cleanup

                    // A category added or modified earlier in the same batch is dropped from those
                    // collections, so the batch reports only its deletion.
                    if (batchOperationsCount == 0)
                    {
						shouldFireEvent = true;
					}
					else
                    {
						// Batch mode - collect for consolidated event
						batchAddItems?.Remove(category);
						batchModifyItems?.Remove(category);

						(batchDeleteItems ??= []).Add(category);
					}
				}

                // Clean up category classification settings
				settings.DeleteValue("Tag_" + name + "_classifications");
                // Saved immediately, so the settings removal stays in place even if the item
                // cleanup below fails.
                settings.ForceSave(); // Settings save is independent of database transactions

                // Fire event outside of lock to avoid deadlocks
                if (shouldFireEvent)
				{
					OnRemoveItems(new ItemEventArgs<CategoryItem>(category));
				}

				// Remove the category from all items that have it
				foreach (IAccountWithFolder account in accountManager.AccountsWithFolders)
                {
                    // The filtered folder selects every item in the account that carries the
                    // removed category name.
                    Folder filteredFolder = account.FolderCache.AllItemFolder.CreateFilteredFolder(new CategoryNameQuery(name));
					// Types whose categories the account manages itself are left out here; only
					// the remaining types are cleaned locally.
					FolderType typesOfFilteredFolder = FilterTypes(filteredFolder.Type, account);

					if (typesOfFilteredFolder != FolderType.None)
					{
						// Each item type present in the filtered folder is handled by its own
						// collection, with the single removed name.
						if (typesOfFilteredFolder.HasFlag(FolderType.Mail)) filteredFolder.MailItems.RemoveItemsCategories(filteredFolder.MailItems, [name]);
                        if (typesOfFilteredFolder.HasFlag(FolderType.Event)) filteredFolder.EventItems.RemoveItemsCategories(filteredFolder.EventItems, [name]);
                        if (typesOfFilteredFolder.HasFlag(FolderType.Task)) filteredFolder.TaskItems.RemoveItemsCategories(filteredFolder.TaskItems, [name]);
                        if (typesOfFilteredFolder.HasFlag(FolderType.Contact)) filteredFolder.ContactItems.RemoveItemsCategories(filteredFolder.ContactItems, [name]);
                        if (typesOfFilteredFolder.HasFlag(FolderType.Note)) filteredFolder.NoteItems.RemoveItemsCategories(filteredFolder.NoteItems, [name]);
                    }
				}

                return true;
            }

            return false;
        }

        /// <summary>
        /// Matches against the display name or the stored name using ordinal, case-sensitive
        /// comparison, and returns the first stored category that matches in dictionary order;
        /// unsaved categories are not searched.
        /// </summary>
        public bool TryGetCategoryByLocalizedName(string localizedName, [NotNullWhen(true)] out CategoryItem? category)
        {
            if (string.IsNullOrEmpty(localizedName))
            {
                category = null;
                return false;
            }

            lock (instanceLock)
            {
                // A linear scan, because the cache is keyed by stored name, not by display name.
                foreach (var c in storedCategoriesCache.Values)
                {
                    if (string.Equals(c.DisplayName, localizedName) || string.Equals(c.Name, localizedName))
                    {
                        category = c;
                        return true;
                    }
                }
            }

            category = null;
            return false;
        }

        /// <summary>
        /// A null or empty name returns false without taking the lock. Otherwise the lookup ignores
        /// case and only finds stored categories.
        /// </summary>
        public bool TryGetCategory(string name, [NotNullWhen(true)] out CategoryItem? category)
        {
            if (!string.IsNullOrEmpty(name))
            {
                lock (instanceLock)
                    return storedCategoriesCache.TryGetValue(name, out category);
            }

            category = null;
            return false;
        }

        /// <summary>
        /// Always returns a category for every name, in input order. Names with no stored category
        /// get an unsaved category with a stable pseudo-random color, valid for all item types.
        /// </summary>
        public List<CategoryItem> GetCategories(IEnumerable<string> categoryNames)
        {
            var list = new List<CategoryItem>();

            lock (instanceLock)
            {
                // A synchronized set is walked through its ForEach method rather than a plain
                // foreach over the enumerable.
                if (categoryNames is ISynchronizedSet<string> synchronizedSet)
                {
                    synchronizedSet.ForEach(AddToList);
                }
                else
                {
                    foreach (string name in categoryNames)
                    {
                        AddToList(name);
                    }
                }
            }

			return list;

            // Runs under the instance lock held by the caller, so writing the cache here is
            // covered.
            void AddToList(string name)
            {
                if (allCategoriesCache.TryGetValue(name, out var category))
                {
                    list.Add(category);
                }
                else
                {
                    // Built with shortcut 0 and priority 0, and never written to the repository.
                    category = new CategoryItem(accountManager, name, GetPseudoRandomColor(name), 0, 0, false, false, false, ItemType.All);

                    // Cached so the next request for this name returns the same instance, and
                    // AddCategory can update it if the name is later saved.
                    allCategoriesCache[name] = category;

                    list.Add(category);
                }
            }
        }

        /// <summary>
        /// Gets a localized display name for a category name.
        /// </summary>
        public string GetLocalizedName(string name)
        {
            // Characters that cannot appear in a resource key become underscores. Example:
            // "Goals/Objectives" is looked up as "Goals_Objectives".
            return Categories_localization.GetLocalizedName(name.Replace(' ', '_').Replace('/', '_').Replace('\\', '_').Replace('$', '_'));
        }

		#endregion Public Methods

		#region Private Methods

		/// <summary>
		/// Updates search folders that reference the renamed category.
		/// Handles both saved search queries and tag settings keys.
		/// Only targets searchFolderAccount folders to avoid breaking virtual folders.
		/// </summary>
		private void UpdateSearchFoldersAfterRename(string oldName, string newName)
        {
            // Update tag settings key in settings store
			string oldSettingsKey = "Tag_" + oldName + "_classifications";

			// A classification stored under the old name is moved to the new key and the old key
			// is deleted, then saved at once.
			if (settings.TryGetDynamicKeyStringValue(oldSettingsKey, out string? classification, false))
			{
				settings.SetDynamicKeyStringValue("Tag_" + newName + "_classifications", classification);
				settings.DeleteValue(oldSettingsKey);
				settings.ForceSave();
			}

			// Only folders two levels below the search folder account's root are visited. A
			// missing account or folder cache leads to an empty sequence instead of an exception.
			foreach (Folder searchFolder in accountManager.SearchFolderAccount?.FolderCache?.AccountFolder?.Subfolders
											 .SelectMany(x => x.Subfolders) ?? [])
            {
                // The try is per folder, so one query type that is not implemented only skips that
                // folder.
                try
                {
					// Check if this search folder has tag: references in its query text
					if (searchFolder.QueryTextAndFolders?.Text?.Contains("tag:", StringComparison.OrdinalIgnoreCase) != true)
						continue;

					// Set when at least one category condition in this folder's query names the
					// old category; only then is the query text rebuilt.
					bool modified = false;

					// Strongly-typed list for KeysValuesOperationPairs tuples
					var keysValuesOperationPairs = new List<(IComposedConditionItem Key, Token[] Operation)>();

                    keysValuesOperationPairs.Clear();

                    string? queryText = searchFolder.QueryTextAndFolders?.Text;
					if (queryText == null || string.IsNullOrWhiteSpace(queryText))
						continue;

					// Parse using embedded category query parser to locate Category Name conditions.
					foreach (var (keys, operation) in QueryTextConverter.TokensToKeysValuesPairs(QueryTextConverter.TokenizeSearch(searchFolder.QueryTextAndFolders!.Text!)))
					{
						// Each pair is one key chain from the tokenized query and the tokens of
						// its operation.
						string[] ks = keys;
						Token[] op = operation;

						// Build condition chain for current keys to determine the last and to share logic with text conversion
						var condition = QueryTextConverter.GetComposedConditionByKey(ks, (ItemType)searchFolder.Type);

						// Try to create a sub-query using the same logic as the search text conversion
						if (QueryTextConverter.TokensToSubQuery(condition, op) is CategoryNameQuery catQuery &&
							catQuery.Values.Contains(oldName, StringComparer.OrdinalIgnoreCase))
						{
							// Replace old name with new name in the values list
							var newValues = catQuery.Values.Where(c => !c.Equals(oldName, StringComparison.OrdinalIgnoreCase))
														   .Append(newName);

							// The old name is dropped ignoring case and the new name appended,
							// each value as a quoted token. Example: values Work and Home,
							// renaming Work to Office, become Home and Office.
							keysValuesOperationPairs.Add((condition, [.. newValues.Select(c => new Token(TokenType.QuotedValue, c, 0, null))]));

							modified = true;
						}
						else
						{
							// Keep the original operation for this key chain (no category change or not a category query)
							keysValuesOperationPairs.Add((condition, op));
						}
					}

					// Non-category conditions were kept with their original tokens, so only the
					// renamed values differ in the rebuilt text.
					if (modified)
					{
						// Rebuild query text from parsed tokens to reflect rename while keeping other operations intact
						var sb = StringBuilderCache.Acquire(16);
						foreach (var (condition, operation) in keysValuesOperationPairs)
						{
							if (sb.Length > 0) sb.Append(' ');

							// A default condition is written without its key only when it is the
							// first part of the text; later parts always carry their key so they
							// are not read as part of the default.
							if (!condition.IsDefault || sb.Length > 0)
							{
								QueryTextConverter.AppendConditionKey(sb, condition);
								sb.Append(':');
							}

							// Spaces are added only between parts, so the rebuilt text has no
							// leading space.
							sb.Append(QueryTextConverter.TokensToString([.. operation]));
						}
						// The builder is returned to the cache here and must not be used after
						// this call.
						string newQueryText = StringBuilderCache.GetStringAndRelease(sb);

						// Update search folder query text
						var query = searchFolder.QueryTextAndFolders!;
						// A new QueryTextAndFolders replaces the old one, keeping the folders and
						// include options.
						searchFolder.QueryTextAndFolders = new QueryTextAndFolders(newQueryText, query.Folders, query.IncludeArchive, query.IncludeTrashAndSpam, query.IncludeInternal);
					}
				}
                catch (NotImplementedException)
                {
                    // Some query types might not be fully implemented, skip them
                }
            }

            // Search folders are handled first, then the stored name is replaced on items in every
            // account.
            foreach (var account in accountManager.AccountsWithFolders)
            {
                RenameCategoryForItems(oldName, newName, account);
            }
        }

		/// <summary>
		/// Renames the category on all matching items of one account. By default types whose
		/// categories the account manages are skipped; noTypeCheck renames on every type the
		/// filtered folder holds.
		/// </summary>
		public void RenameCategoryForItems(string oldName, string newName, IAccountWithFolder account, bool noTypeCheck = false)
		{
			var categoryFolder = account.FolderCache.AllItemFolder.CreateFilteredFolder(new CategoryNameQuery(oldName));
			// The filtered folder matches the old name, so it has to be built before any item is
			// renamed.
			var types = noTypeCheck ? categoryFolder.Type : FilterTypes(categoryFolder.Type, account);

			// Nothing to do when every type is managed by the account or the folder holds no
			// types.
			if (types == FolderType.None) return;
			if (types.HasFlag(FolderType.Mail)) categoryFolder.MailItems.RenameItemsCategory(categoryFolder.MailItems, oldName, newName);
			if (types.HasFlag(FolderType.Event)) categoryFolder.EventItems.RenameItemsCategory(categoryFolder.EventItems, oldName, newName);
			if (types.HasFlag(FolderType.Task)) categoryFolder.TaskItems.RenameItemsCategory(categoryFolder.TaskItems, oldName, newName);
			if (types.HasFlag(FolderType.Contact)) categoryFolder.ContactItems.RenameItemsCategory(categoryFolder.ContactItems, oldName, newName);
			if (types.HasFlag(FolderType.Note)) categoryFolder.NoteItems.RenameItemsCategory(categoryFolder.NoteItems, oldName, newName);
		}

		/// <summary>
		/// Returns a new copy of the sorted cache, so callers may change or keep the list without
		/// affecting the manager.
		/// </summary>
		public List<CategoryItem> GetInstanceList()
		{
			lock (instanceLock)
			{
				// The sorted cache is rebuilt only after being invalidated; the outer ToList then
				// copies it.
				return (categoriesListCache ??= storedCategoriesCache.Values.OrderBy(c => c, CategoryComparer.Instance).ToList()).ToList();
			}
		}

		#region Enumeration

		/// <summary>
		/// Enumerates a snapshot, so categories added or removed during enumeration do not disturb
		/// it.
		/// </summary>
		public IEnumerator<CategoryItem> GetEnumerator()
		{
			return GetInstanceList().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		#endregion Private Methods

		/// <summary>
		/// Returns stored categories, in sorted order, whose item types share at least one bit with
		/// the requested types. Example: a category for mail and tasks is returned for tasks, not
		/// for notes.
		/// </summary>
		public IReadOnlyList<CategoryItem> this[ItemType parentType]
        {
            get
            {
                lock (instanceLock)
                {
                    categoriesListCache ??= storedCategoriesCache.Values.OrderBy(c => c, CategoryComparer.Instance).ToList();
                    // A new array each time, built from the shared sorted cache while the lock is
                    // held.
                    return [.. categoriesListCache.Where(c => (c.ParentTypes & parentType) != 0)];
				}
            }
        }

		/// <summary>
		/// Depends on the backup tool created in LoadAndIntialize.
		/// </summary>
		public void DoLiveBackup(DataStore targetDataStore, CancellationToken token, TransferredSizeUpdated progressTracker)
		{
			backupTool.DoLiveBackup(targetDataStore, token, progressTracker);
		}

		/// <summary>
		/// Size reported by the backup tool for this manager's repository.
		/// </summary>
		public long TotalSize => backupTool.TotalSize;

		/// <summary>
		/// Takes away from the folder types every type whose categories the account handles itself.
		/// That setting is found on the account, through its categories management account, or
		/// through its binding account's one, checked in that order.
		/// </summary>
		private static FolderType FilterTypes(FolderType types, IAccountWithFolder account)
		{
			// Only the first matching case applies; an account with none of these links keeps all
			// types.
			if (account is IAccountWithCategoriesManagement acc)
			{
				var categoryTypes = acc.SupportedCategoryTypes;

				// The supported category types are reinterpreted as FolderType bits. Example: Mail
				// and Event with Mail supported leaves only Event.
				types &= ~(FolderType)categoryTypes;
			}
			else if (account is IBindingAccount acc2 && acc2.CategoriesManagementAccount is { } acc2a)
			{
				var categoryTypes = acc2a.SupportedCategoryTypes;

				types &= ~(FolderType)categoryTypes;
			}
			else if (account is IBindableAccount acc3 && acc3.BindingAccount is { } acc3a && acc3a.CategoriesManagementAccount is { } acc3b)
			{
				var categoryTypes = acc3b.SupportedCategoryTypes;

				types &= ~(FolderType)categoryTypes;
			}

			return types;
		}

		/// <summary>
		/// Gives fixed colors to reserved names and returns null for ordinary ones. The exact
		/// matches come before the prefix tests, so "\important" gets its own color rather than the
		/// one for the backslash prefix.
		/// </summary>
		public static int? GetFixedColor(string categoryName)
		{
            if (categoryName.Equals(@"\important", StringComparison.OrdinalIgnoreCase)) return 0xFFD700;

			if (categoryName.Equals(@"$purchases", StringComparison.OrdinalIgnoreCase)) return 0x9ACD32;

			// Any other name starting with a backslash, such as "\Seen", gets this color.
			if (categoryName.StartsWith(@"\")) return 0xC0C0C0;

			// Names starting with "$" or a NUL character share one color, after "$purchases" has
			// been handled above.
			if (categoryName.StartsWith(@"$") || categoryName.StartsWith("\0", StringComparison.OrdinalIgnoreCase)) return 0xA9A9A9;

			return null;
		}

		/// <summary>
		/// The same name always gives the same color, because it uses a deterministic hash instead
		/// of string.GetHashCode.
		/// </summary>
		public static int GetPseudoRandomColor(string categoryName)
        {
            // Check for special categories with fixed colors
            if (GetFixedColor(categoryName) is { } color)
            {
                return color;
            }

            // Example: a hash of 35 gives index 35 % 16 = 3, which is 0x92E2A5.
            return defaultColors[Math.Abs(categoryName.AsSpan().GetDeterministicHashCode()) % defaultColors.Length];
        }

        /// <summary>
        /// Picks a color from the same sixteen colors with equal chance, differently on each call.
        /// </summary>
        public static int GetRandomColor()
        {
			int _colorsIndex = new Random().Next(defaultColors.Length);
			return defaultColors[_colorsIndex];
        }

        /// <summary>
        /// Sixteen colors for GetPseudoRandomColor and GetRandomColor, given as plain 0xRRGGBB
        /// values.
        /// </summary>
        private static readonly int[] defaultColors = [
            0xFFA788,
            0xFFC274,
            0xFFACAC,
            0x92E2A5,
            0x6FCAFF,
            0x90B0FF,
            0xD5B6E4,
            0xB09ABE,
            0xED3D00,
            0xD97A00,
            0xFF1212,
            0x2EAC4C,
            0x0086D5,
            0x0046F5,
            0x9446BA,
            0x644A74,
        ];

		/// <summary>
		/// Handle returned by StartBatch; disposing it ends one level of batching.
		/// </summary>
		private class BatchOperation(CategoryManager? manager) : IDisposable
		{
			public void Dispose()
			{
				// The reference is cleared after the first Dispose, so disposing again cannot
				// lower the batch count a second time.
				manager?.ReleaseBatch();
				manager = null;
			}
		}

		/// <summary>
		/// Refresh arguments that also carry the rename map. Each key is the category's new name
		/// and each value is its name before the change.
		/// </summary>
		public class CategoryRenamedEventArgs(IReadOnlyList<string> propertyNames, IEnumerable<CategoryItem> items, IReadOnlyDictionary<string, string> newNameToOldName) : ItemPropertyChangedEventArgs<CategoryItem>(propertyNames, items)
		{
			public IReadOnlyDictionary<string, string> NewNameToOldName { get; } = newNameToOldName;
		}
	}
}
