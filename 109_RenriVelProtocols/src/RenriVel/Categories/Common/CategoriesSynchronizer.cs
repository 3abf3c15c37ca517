/*
 * Keeps a name-keyed map of categories in memory, backed by a repository in a single-file
 * database, and reconciles it with a server through list, upload and delete operations that
 * subclasses supply. Add, Modify and Remove edit the map and the repository under InstanceLock and
 * mark items Unsynchronized or Deleted. They then queue fire-and-forget upload or delete requests,
 * whose streamed SyncResult values clear those flags or roll the change back. SynchronizeAsync
 * fetches the server list and merges it by unique id, applying flag and color changes, renames,
 * removals and additions. Change notifications go to the account manager at once, or are collected
 * while a StartBatch scope is open and sent when the outermost scope is disposed.
 */
#nullable enable
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Resources.Protocols;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Category;
using RenriVel.Storage.Category.Data;
using RenriVel.Storage.Category.Query;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Query;
using CategoryObjectFlags = RenriVel.Storage.Category.CategoryObjectFlags;

namespace RenriVel.Categories.Common
{
    using Common = RenriVel.Protocols.Resources.Protocols.Common;

    public abstract partial class CategoriesSynchronizer : RequestIssuer, IDisposable
    {
        /// <summary>
        /// Field list used when only the flags of a category are written to the repository and
        /// reported to the account manager.
        /// </summary>
        protected static readonly string[] MODIFIED_FLAGS = ["flags"];
        protected static readonly string[] MODIFIED_UNIQUEID = ["uniqueId"];
        /// <summary>
        /// Fields written back after a successful upload, and reported when a stored category
        /// replaces an unstored entry of the same name in Add.
        /// </summary>
        private static readonly string[] BASE_PROPERTIES = ["uniqueId", "flags", "name", "color"];

        /// <summary>
        /// If every changed field is in this list, Modify stores the change and clears
        /// Unsynchronized instead of queueing an upload, so these fields stay local.
        /// </summary>
        private static readonly string[] skipUploadFields = ["priority", "shortcut"];
        /// <summary>
        /// In a read-only account, a change is kept only when all its fields are in this list; any
        /// other field makes Modify restore the original items in the repository.
        /// </summary>
        private static readonly string[] allowForReadOnlyFields = ["priority", "shortcut"];

        /// <summary>
        /// The account whose data store, repository path, queue and controller are used throughout.
        /// </summary>
        protected readonly SynchronizableAccount account = null!;
        /// <summary>
        /// The same object as AccountManager; it is handed to every CategoryItem this class
        /// creates.
        /// </summary>
        protected readonly IAccountWithCategoriesManagement managementAccount;
        /// <summary>
        /// Non-null while online. SynchronizeAsync checks it without taking onlineLock, hence
        /// volatile.
        /// </summary>
        private volatile ISynchronizationQueue? queue;
        /// <summary>
        /// Serializes GoOnline and GoOffline against each other; it is separate from InstanceLock.
        /// </summary>
        private readonly Lock onlineLock = new();

        /// <summary>
        /// Keyed by category name. Holds stored, pending, deleted and placeholder entries alike,
        /// and is only touched under InstanceLock.
        /// </summary>
        protected readonly Dictionary<string, CategoryItem> categories = [];

        protected readonly DbCategoryRepository repository;
        /// <summary>
        /// Released in Dispose after the repository that was built on it.
        /// </summary>
        private readonly SingleFileDatabaseContext? singleFileDatabaseContext;

        /// <summary>
        /// Number of open batch scopes. While it is above zero, notifications are gathered in the
        /// batch fields below instead of being sent.
        /// </summary>
        private int batchOperationsCount;
        /// <summary>
        /// The batch collections stay null until the first event of a batch needs them and are
        /// reset to null when the batch is released.
        /// </summary>
        private List<CategoryItem>? batchAddItems;
        private HashSet<string>? batchModifyFields;
        private HashSet<CategoryItem>? batchModifyItems;
        private Dictionary<string, string>? batchNewNameToOldName;
        private List<CategoryItem>? batchDeleteItems;

        private Task activeSynchronizeTask = Task.CompletedTask;

        /// <summary>
        /// The account manager found by walking the binding chain; it receives all add, change and
        /// remove notifications.
        /// </summary>
        public IAccountManagerAsAccountWithCategoriesManagement AccountManager { get; private set; }

        /// <summary>
        /// Guards the categories map and all batch state. Several paths enter it again while
        /// already holding it, such as Modify calling TryGetCategory and the merge calling
        /// StartBatch, which relies on System.Threading.Lock allowing recursive entry by the same
        /// thread.
        /// </summary>
        internal Lock InstanceLock { get; } = new();

        /// <summary>
        /// When false, Remove also sets WithoutColor on the category it marks as deleted.
        /// </summary>
        public abstract bool DeletedCategoriesAreRemovedFromItems { get; }

        /// <summary>
        /// Opens a single-file database context named "repository" at the account's repository path
        /// and passes it down the constructor chain.
        /// </summary>
        protected CategoriesSynchronizer(SynchronizableAccount account) : this(
            account,
            account.DataStore.CreateSingleFileDatabaseContext(account.GetAccountRepositoryPath(), "repository")
        ) { }

        /// <summary>
        /// Builds the repository over the context and keeps the context so Dispose can release it.
        /// </summary>
        private CategoriesSynchronizer(SynchronizableAccount account, SingleFileDatabaseContext singleFileDatabaseContext) :
            this(account, new DbCategoryRepository(account.DataStore, account.GetAccountRepositoryPath(), singleFileDatabaseContext))
        {
            this.singleFileDatabaseContext = singleFileDatabaseContext;
        }

        // Categories belong to the account manager at the root of the account's binding chain.
        private CategoriesSynchronizer(SynchronizableAccount account, DbCategoryRepository repository) : base(account)
        {
            this.account = account;
            this.repository = repository;
            // Resolved once here, so the binding chain is not walked again.
            managementAccount = AccountManager = getAccountManager(account);
        }

        /// <summary>
        /// Increments the batch count under the lock; the returned object calls ReleaseBatch once
        /// on Dispose. With nested scopes the count goes 1, 2, then back to 1 and 0, and only the
        /// dispose that reaches zero sends the gathered notifications.
        /// </summary>
        public IDisposable StartBatch()
        {
            using (InstanceLock.EnterScope())
            {
                batchOperationsCount++;
                return new BatchOperation(this);
            }
        }

        /// <summary>
        /// Takes the gathered batch state under the lock and sends it after leaving the lock, in
        /// the order added, changed, removed, so the account manager's handlers run without
        /// InstanceLock held by this method.
        /// </summary>
        private void ReleaseBatch()
        {
            List<CategoryItem>? addItems = null;
            List<CategoryItem>? modifyItems = null;
            Dictionary<string, string>? newNameToOldName = null;
            List<string>? modifyFields = null;
            List<CategoryItem>? deleteItems = null;

            using (InstanceLock.EnterScope())
            {
                // An inner scope only decrements the count; the outermost one goes on to flush.
                if (--batchOperationsCount > 0)
                {
                    return;
                }

                // Clamps the count at zero, so a release without a matching StartBatch does not
                // leave a negative count.
                batchOperationsCount = 0;

                if (batchAddItems is { Count: > 0 })
                {
                    addItems = batchAddItems;
                }

                if (batchModifyItems is { Count: > 0 })
                {
                    // Copies the field set to a list; if items were collected without any fields,
                    // an empty field list is sent.
                    modifyFields = batchModifyFields?.ToList() ?? [];
                    modifyItems = batchModifyItems.ToList();
                }

                // The rename map is sent only together with changed items; on its own it is
                // discarded by the check at the send step.
                if (batchNewNameToOldName is { Count: > 0 })
                {
                    newNameToOldName = batchNewNameToOldName;
                }

                if (batchDeleteItems is { Count: > 0 })
                {
                    deleteItems = batchDeleteItems;
                }

                // Clearing the fields here means later events start a fresh batch, and the
                // collections taken above are no longer shared with the instance.
                batchAddItems = null;
                batchModifyFields = null;
                batchModifyItems = null;
                batchNewNameToOldName = null;
                batchDeleteItems = null;
            }

            if (addItems is not null)
            {
                AccountManager.OnCategoryItemsAdded(addItems);
            }

            if (modifyFields is not null && modifyItems is not null)
            {
                AccountManager.OnCategoryItemsChanged(modifyFields, modifyItems, newNameToOldName);
            }

            if (deleteItems is not null)
            {
                AccountManager.OnCategoryItemsRemoved(deleteItems);
            }
        }

        /// <summary>
        /// With no open batch, notifies the account manager right away. Otherwise it merges the
        /// field names and items into the batch sets, and for the same new name a later rename
        /// entry overwrites an earlier one.
        /// </summary>
        protected void OnItemsChanged(IReadOnlyList<string> propertyNames, IEnumerable<CategoryItem> items, IReadOnlyDictionary<string, string>? newNameToOldName = null)
        {
            using (InstanceLock.EnterScope())
            {
                if (batchOperationsCount == 0)
                {
                    AccountManager.OnCategoryItemsChanged(propertyNames, items, newNameToOldName);
                    return;
                }

                batchModifyFields ??= [];

                foreach (var fieldName in propertyNames)
                {
                    batchModifyFields.Add(fieldName);
                }

                batchModifyItems ??= [];
                foreach (var item in items)
                {
                    batchModifyItems.Add(item);
                }

                if (newNameToOldName is not null)
                {
                    batchNewNameToOldName ??= [];

                    foreach (var (newName, oldName) in newNameToOldName)
                    {
                        batchNewNameToOldName[newName] = oldName;
                    }
                }
            }
        }

        /// <summary>
        /// Inside a batch, removing an item cancels its pending add, change and rename entries, so
        /// the flush reports it only as removed. Rename entries are keyed by new name, so the
        /// item's current name is the key removed.
        /// </summary>
        protected void OnItemsRemoved(IEnumerable<CategoryItem> items)
        {
            using (InstanceLock.EnterScope())
            {
                if (batchOperationsCount == 0)
                {
                    AccountManager.OnCategoryItemsRemoved(items);
                    return;
                }

                if (batchAddItems is not null)
                {
                    foreach (var item in items)
                    {
                        batchAddItems.Remove(item);
                    }
                }

                if (batchModifyItems is not null)
                {
                    foreach (var item in items)
                    {
                        batchModifyItems.Remove(item);
                    }
                }

                if (batchNewNameToOldName is not null)
                {
                    foreach (var item in items)
                    {
                        batchNewNameToOldName.Remove(item.Name);
                    }
                }

                batchDeleteItems ??= [];

                foreach (var item in items)
                {
                    batchDeleteItems.Add(item);
                }
            }
        }

        /// <summary>
        /// Inside a batch, adds each item once and cancels a pending removal of it, so a remove
        /// followed by an add in one batch is reported only as an add.
        /// </summary>
        protected void OnItemsAdded(IEnumerable<CategoryItem> items)
        {
            using (InstanceLock.EnterScope())
            {
                if (batchOperationsCount == 0)
                {
                    AccountManager.OnCategoryItemsAdded(items);
                    return;
                }

                batchAddItems ??= [];

                foreach (var item in items)
                {
                    if (!batchAddItems.Contains(item))
                    {
                        batchAddItems.Add(item);
                    }
                }

                if (batchDeleteItems is not null)
                {
                    foreach (var item in items)
                    {
                        batchDeleteItems.Remove(item);
                    }
                }
            }
        }

        /// <summary>
        /// Looks up by exact name, and can also return deleted entries and placeholders.
        /// </summary>
        public bool TryGetCategory(string name, [NotNullWhen(true)] out CategoryItem? item)
        {
            using (InstanceLock.EnterScope())
            {
                return categories.TryGetValue(name, out item);
            }
        }

        /// <summary>
        /// Returns one item per requested name in request order. A name not yet in the map gets a
        /// placeholder added to the map, so a later lookup returns the same object.
        /// </summary>
        public List<CategoryItem> GetCategories(IEnumerable<string> categoryNames)
        {
            var list = new List<CategoryItem>();

            using (InstanceLock.EnterScope())
            {
                // A synchronized set is walked through its own ForEach instead of being enumerated
                // directly.
                if (categoryNames is ISynchronizedSet<string> synchronized)
                {
                    synchronized.ForEach(cn =>
                    {
                        Get(cn);
                    });
                }
                else
                {
                    foreach (var cn in categoryNames)
                    {
                        Get(cn);
                    }
                }
            }

            return list;

            void Get(string cn)
            {
                if (categories.TryGetValue(cn, out var item))
                {
                    list.Add(item);
                    return;
                }

                // Placeholder with zero color, priority and shortcut and all supported item types.
                // It is not written to the repository here.
                var category = new CategoryItem(managementAccount, cn, 0, 0, 0, false, false, false, managementAccount.SupportedCategoryTypes);
                // Marked as having no color, so the zero color is not treated as black.
                category.DataObject.Flags |= CategoryObjectFlags.WithoutColor;

                categories[cn] = category;
                list.Add(category);
            }
        }

        /// <summary>
        /// Lists only categories that are not marked Deleted and have a repository key, which
        /// leaves out placeholders made by the other overload.
        /// </summary>
        public List<CategoryItem> GetCategories()
        {
            using (InstanceLock.EnterScope())
            {
                return categories.Values.Where(ci => (ci.Flags & CategoryObjectFlags.Deleted) == 0 && ci.DataObject.Oid != 0).ToList();
            }
        }

        /// <summary>
        /// When true, Add throws, Remove throws after restoring the flag, Modify keeps only the
        /// allowed fields, and GoOnline queues no uploads or deletes.
        /// </summary>
        protected virtual bool IsReadOnly => false;

        protected IRepository<ICategoryRepositoryItem> Repository => repository;

        /// <summary>
        /// Subclasses return the server's categories; the merge ignores any without a unique id.
        /// </summary>
        protected abstract Task<List<ICategoryRepositoryItem>> ListCategoriesAsync(WorkerStatus workerStatus, CancellationToken cancellationToken);

        /// <summary>
        /// Subclasses yield one result per item. Commit drops it locally, Error and Revert restore
        /// it, Skip leaves it marked Deleted.
        /// </summary>
        protected abstract IAsyncEnumerable<SyncResult> DeleteAsync(IEnumerable<ICategoryRepositoryItem> items, CancellationToken cancellationToken);

        /// <summary>
        /// Subclasses yield results per item. Commit clears Unsynchronized and stores the base
        /// fields, Remove drops the local item, and any other result leaves it pending.
        /// </summary>
        protected abstract IAsyncEnumerable<SyncResult> UploadAsync(WorkerStatus workerStatus, IEnumerable<ICategoryRepositoryItem> items, CancellationToken cancellationToken);

        /// <summary>
        /// Publishes the queue first, so SynchronizeAsync sees the account as online, then
        /// re-queues the work left over from before.
        /// </summary>
        public virtual void GoOnline()
        {
            using (onlineLock.EnterScope())
            {
                queue = account.Queue;
                // Makes sure the queue store is visible to other threads before any request is
                // queued below.
                Thread.MemoryBarrier();

                // запуск синхронизации нужных категорий
                if (IsReadOnly)
                {
                    return;
                }

                // Pending uploads are categories never given a unique id or carrying local
                // changes.
                var newCategories = new List<ICategoryRepositoryItem>(repository.Find(BooleanQuery.MatchAny(
                    new EmptyUniqueIdQuery(),
                    new CategoryFlagsQuery(CategoryObjectFlags.Unsynchronized)
                )));

                // Pending deletes are categories marked Deleted, or synchronized ones with no
                // unique id. EnqueueDelete keeps only items that have a unique id and the Deleted
                // flag, so entries matched only by the second branch are dropped there.
                var deletedCategories = new List<ICategoryRepositoryItem>(repository.Find(BooleanQuery.MatchAny(
                    new CategoryFlagsQuery(CategoryObjectFlags.Deleted),
                    BooleanQuery.MatchAll(
                        new NotQuery(new CategoryFlagsQuery(CategoryObjectFlags.Unsynchronized)),
                        new EmptyUniqueIdQuery()
                    )
                )));

                if (newCategories.Count > 0)
                {
                    EnqueueUpload(newCategories);
                }

                if (deletedCategories.Count > 0)
                {
                    EnqueueDelete(deletedCategories);
                }
            }
        }

        /// <summary>
        /// After this SynchronizeAsync returns a cancelled task until GoOnline runs again.
        /// </summary>
        public virtual void GoOffline()
        {
            using (onlineLock.EnterScope())
            {
                queue = null;
            }
        }

        /// <summary>
        /// Subclasses return false to make SynchronizeAsync finish at once without contacting the
        /// server.
        /// </summary>
        protected virtual bool ShouldSynchronize() => true;

        /// <summary>
        /// Queues a foreground request with no cancellation; the item filter runs when the request
        /// executes, so it sees the flags as they are by then.
        /// </summary>
        private void EnqueueDelete(IEnumerable<ICategoryRepositoryItem> items, bool prioritize = false)
        {
            RunRequestFireAndForget(async (status, cancellationToken) =>
            {
                // Only items that have a server id and are still marked Deleted are sent; a
                // category restored in the meantime is skipped.
                var filteredItems = items.Where(i => i.UniqueId is not null && (i.Flags & CategoryObjectFlags.Deleted) != 0).ToList();

                if (filteredItems.Count == 0)
                {
                    return;
                }

                // Progress counts distinct names, so a repeated result for one name does not push
                // the count past the total.
                var processedItems = new HashSet<string>();
                status.InitStatus(0, filteredItems.Count, WorkerStatus.WorkerStatusType.Delete, WorkerStatus.WorkerProgressType.Percent, Common.DeletingTags);

                // A confirmed delete drops the category from both the repository and the map.
                void ApplySuccessChange(ICategoryRepositoryItem item)
                {
                    repository.Remove(item);
                    using (InstanceLock.EnterScope())
                    {
                        categories.Remove(item.Name);
                    }
                }

                // A failed or reverted delete clears the Deleted flag, stores it, and reports the
                // change, so the category becomes visible again.
                void ApplyErrorChange(ICategoryRepositoryItem item)
                {
                    using (InstanceLock.EnterScope())
                    {
                        item.Flags &= ~CategoryObjectFlags.Deleted;
                        repository.ModifyItem(item, MODIFIED_FLAGS);
                        if (categories.TryGetValue(item.Name, out var category))
                        {
                            OnItemsChanged(MODIFIED_FLAGS, [category]);
                        }
                    }
                }

                await foreach (var result in DeleteAsync(filteredItems, cancellationToken).ConfigureAwait(false))
                {
                    processedItems.Add(result.Item.Name);
                    switch (result)
                    {
                        case CommitResult success:
                            ApplySuccessChange(success.Item);
                            break;
                        // The item stays marked Deleted, so the next GoOnline queues it again.
                        case SkipResult:
                            break;
                        case ErrorResult error:
                            ApplyErrorChange(error.Item);
                            status.AddCustomLogEntry("CategoriesSynchronizer.ListCategoriesAsync:", error.Message);
                            break;
                        case RevertResult revert:
                            ApplyErrorChange(revert.Item);
                            break;
                    }

                    status.InitStatus(processedItems.Count, filteredItems.Count, WorkerStatus.WorkerStatusType.Delete, WorkerStatus.WorkerProgressType.Percent, Common.DeletingTags);
                }
            }, CancellationToken.None, OperationPriority.Foreground, string.Empty);
        }

        /// <summary>
        /// Queues a foreground request; the filter runs when the request executes and keeps items
        /// without a server id or with unsent changes.
        /// </summary>
        private void EnqueueUpload(IEnumerable<ICategoryRepositoryItem> items, bool prioritize = false)
        {
            RunRequestFireAndForget(async (status, cancellationToken) =>
            {
                var filteredItems = items.Where(i => i.UniqueId is null || (i.Flags & CategoryObjectFlags.Unsynchronized) != 0).ToList();

                if (filteredItems.Count == 0)
                {
                    return;
                }

                var processedItems = new HashSet<string>();
                status.InitStatus(0, filteredItems.Count, WorkerStatus.WorkerStatusType.Upload, WorkerStatus.WorkerProgressType.Percent, Common.UploadingTags);

                // A committed upload clears Unsynchronized and stores the base fields, which carry
                // any unique id the subclass set on the item.
                void ApplyModified(ICategoryRepositoryItem item)
                {
                    item.Flags &= ~CategoryObjectFlags.Unsynchronized;
                    repository.Modify([item], BASE_PROPERTIES);
                }

                // A Remove result drops the entry by name and deletes the stored row only when the
                // name was in the map and the item has a key.
                void ApplySuccessChange(ICategoryRepositoryItem item)
                {
                    using (InstanceLock.EnterScope())
                    {
                        if (categories.Remove(item.Name) && item.Oid > 0)
                        {
                            repository.Remove(item);
                        }
                    }
                }

                // Error, Skip and Revert results are not handled here, so those items keep their
                // flags and are picked up by the next GoOnline.
                await foreach (var result in UploadAsync(status, filteredItems, cancellationToken).ConfigureAwait(false))
                {
                    processedItems.Add(result.Item.Name);
                    switch (result)
                    {
                        case CommitResult commit:
                            ApplyModified(commit.Item);
                            break;
                        case RemoveResult success:
                            ApplySuccessChange(success.Item);
                            break;
                    }

                    status.InitStatus(processedItems.Count, filteredItems.Count, WorkerStatus.WorkerStatusType.Upload, WorkerStatus.WorkerProgressType.Percent, Common.UploadingTags);
                }
            }, CancellationToken.None, OperationPriority.Foreground, Common.UploadingTagsFailed);
        }

        /// <summary>
        /// Runs only while the account is online, and returns a cancelled task otherwise. A
        /// background controller gets a completed task without any server call.
        /// </summary>
        private Task EnqueueSynchronize(CancellationToken cancellationToken)
        {
            return account.RunIfOnline(() =>
            {
                lock (activeSynchronizeTask)
                {
                    if (!activeSynchronizeTask.IsCompleted)
                    {
                        // Если синхе еще идет, возвращаем запущенную задачу
                        return activeSynchronizeTask;
                    }
                }

                if (account.Controller.InBackground)
                {
                    return Task.CompletedTask;
                }

                return RunRequest(async (status, ct) =>
                {
                    status.InitStatus(0, 1, WorkerStatus.WorkerStatusType.Sync, WorkerStatus.WorkerProgressType.Infinite, Common.SynchronizingTags);

                    // The server list is fetched before taking InstanceLock, so the lock is held
                    // only for the local merge.
                    var serverCategories = await ListCategoriesAsync(status, ct).ConfigureAwait(false);

                    var oldFields = new List<string>();
                    Dictionary<object, ICategoryRepositoryItem> localByUid;
                    var addedRemote = new List<ICategoryRepositoryItem>();
                    var renamed = new List<(CategoryItem LocalItem, ICategoryRepositoryItem Remote)>();

                    // The whole merge runs under InstanceLock inside one batch; the batch is
                    // disposed at the end of this block, before the lock is left, so its
                    // notifications are sent while the lock is still held.
                    using (InstanceLock.EnterScope())
                    {
                        // Indexes local categories by unique id. A synchronized local item without
                        // an id gets a random Guid key, so it never matches a server item and ends
                        // up among the leftovers removed below. Unsynchronized items without an id
                        // are left out, as they still await upload.
                        localByUid = new(categories.Count);
                        foreach (var category in categories.Values)
                        {
                            if (category.UniqueId is { } uniqueId)
                            {
                                localByUid[uniqueId] = category.DataObject;
                            }
                            else if ((category.Flags & CategoryObjectFlags.Unsynchronized) == 0) // cached item
                            {
                                localByUid[Guid.NewGuid().ToString()] = category.DataObject;
                            }
                        }

                        using var _ = StartBatch();
                        foreach (var remote in serverCategories)
                        {
                            if (remote.UniqueId is not { } remoteUid)
                            {
                                continue;
                            }

                            // A server id unknown locally becomes an addition, handled after
                            // removals.
                            if (!localByUid.TryGetValue(remoteUid, out var local))
                            {
                                addedRemote.Add(remote);
                                continue;
                            }

                            oldFields.Clear();
                            // Removing each match leaves in localByUid only local categories the
                            // server no longer has.
                            localByUid.Remove(remoteUid);
                            CategoryItem? modifiedItem = null;

                            // Local unsent changes win; the server values are not applied to this
                            // item.
                            if ((local.Flags & CategoryObjectFlags.Unsynchronized) != 0)
                            {
                                continue;
                            }

                            // A renamed item is handled in the rename pass; its flags and color
                            // are not compared in this pass.
                            if (local.Name != remote.Name)
                            {
                                renamed.Add((categories[local.Name], remote));
                                continue;
                            }

                            // Only the WithoutColor bit is copied from the server; the other local
                            // flag bits are kept.
                            if ((local.Flags & CategoryObjectFlags.WithoutColor) != (remote.Flags & CategoryObjectFlags.WithoutColor))
                            {
                                local.Flags &= ~CategoryObjectFlags.WithoutColor;
                                local.Flags |= remote.Flags & CategoryObjectFlags.WithoutColor;
                                oldFields.Add("flags");
                            }

                            // Colors are compared on the low 24 bits, so 0xFF123456 and 0x00123456
                            // count as equal and nothing is changed.
                            if (local.HasColor && remote.HasColor && (local.Color & 0xFFFFFF) != (remote.Color & 0xFFFFFF))
                            {
                                local.Color = remote.Color;
                                oldFields.Add("color");
                            }

                            if (oldFields.Count > 0)
                            {
                                repository.ModifyItem(local, oldFields);
                                modifiedItem = categories[local.Name];
                            }

                            // Written straight into the batch sets, which is what OnItemsChanged
                            // would do while a batch is open.
                            if (modifiedItem is not null)
                            {
                                batchModifyFields ??= [];
                                foreach (var f in oldFields)
                                {
                                    batchModifyFields.Add(f);
                                }

                                (batchModifyItems ??= []).Add(modifiedItem);
                            }
                        }

                        // Every renamed item is reported with the field "name", and the hook sees
                        // the list before the map is re-keyed.
                        if (renamed.Count > 0)
                        {
                            oldFields.Clear();
                            oldFields.Add("name");

                            batchNewNameToOldName ??= [];
                            OnServerItemsRenamed(renamed);

                            foreach (var (locCat, onServer) in renamed)
                            {
                                // If the local entry is gone from the map or has no id, any stored
                                // entry under either name is dropped and the server item is stored
                                // as a new category. Otherwise any entry occupying the new name is
                                // dropped and the local object is renamed in place and re-keyed.
                                if (!categories.Remove(locCat.Name, out var old) || old.UniqueId is null)
                                {
                                    if (old is not null && old.UniqueId is null)
                                    {
                                        repository.Remove(old.DataObject);
                                    }

                                    if (categories.Remove(onServer.Name, out old))
                                    {
                                        repository.Remove(old.DataObject);
                                    }

                                    var added = AddCategories([onServer]).First();
                                    categories[added.Name] = added;
                                }
                                else
                                {
                                    if (categories.Remove(onServer.Name, out old))
                                    {
                                        repository.Remove(old.DataObject);
                                    }

                                    locCat.DataObject.Name = onServer.Name;
                                    repository.Modify([locCat.DataObject], oldFields);
                                    categories[locCat.Name] = locCat;
                                }

                                // Maps new name to old name, for example "Work" to "Office" when
                                // the server renamed "Office".
                                batchNewNameToOldName[onServer.Name] = locCat.Name;
                            }

                            batchModifyFields ??= [];
                            foreach (var f in oldFields)
                            {
                                batchModifyFields.Add(f);
                            }

                            batchModifyItems ??= [];
                            foreach (var item in renamed.Select(t => t.LocalItem))
                            {
                                batchModifyItems.Add(item);
                            }
                        }

                        // Leftovers are removed locally only if they are stored and not marked
                        // Deleted or Unsynchronized; pending local work is kept. Their batch
                        // entries are pruned the same way OnItemsRemoved does.
                        if (localByUid.Count > 0)
                        {
                            var pending = new List<ICategoryRepositoryItem>(localByUid.Count);
                            var removed = new List<CategoryItem>(localByUid.Count);

                            foreach (var local in localByUid.Values)
                            {
                                if (local.Oid != 0 && (local.Flags & (CategoryObjectFlags.Deleted | CategoryObjectFlags.Unsynchronized)) == 0)
                                {
                                    pending.Add(local);
                                    if (categories.Remove(local.Name, out var p))
                                    {
                                        removed.Add(p);
                                    }
                                }
                            }

                            repository.Remove(pending);

                            if (batchAddItems is not null)
                            {
                                foreach (var ci in removed)
                                {
                                    batchAddItems.Remove(ci);
                                }
                            }

                            if (batchModifyItems is not null)
                            {
                                foreach (var ci in removed)
                                {
                                    batchModifyItems.Remove(ci);
                                }
                            }

                            if (batchNewNameToOldName is not null)
                            {
                                foreach (var ci in removed)
                                {
                                    batchNewNameToOldName.Remove(ci.Name);
                                }
                            }

                            batchDeleteItems ??= [];
                            foreach (var ci in removed)
                            {
                                batchDeleteItems.Add(ci);
                            }
                        }

                        // A server item whose name is held by a local category without an id
                        // replaces it: the local one is dropped from the repository and batch and
                        // reported deleted. A local holder that has an id throws. Leftovers were
                        // already removed, so a local "Work" whose id vanished from the server no
                        // longer blocks a new server "Work".
                        if (addedRemote.Count > 0)
                        {
                            foreach (var remote in addedRemote)
                            {
                                if (!categories.TryGetValue(remote.Name, out var local))
                                {
                                    continue;
                                }

                                if (local.UniqueId is null)
                                {
                                    if (local.DataObject.Oid > 0)
                                    {
                                        repository.Remove(local.DataObject);
                                    }

                                    batchAddItems?.Remove(local);
                                    batchModifyItems?.Remove(local);
                                    batchNewNameToOldName?.Remove(local.Name);

                                    (batchDeleteItems ??= []).Add(local);
                                }
                                else
                                {
                                    throw new InvalidOperationException();
                                }
                            }

                            // Stores the server items, gives them keys, and puts them into the
                            // map, overwriting any replaced local entry of the same name.
                            var added = new List<CategoryItem>();
                            foreach (var item in AddCategories(addedRemote))
                            {
                                categories[item.Name] = item;
                                added.Add(item);
                            }

                            (batchAddItems ??= []).AddRange(added);
                        }
                    }
                }, cancellationToken, OperationPriority.Foreground, string.Empty);
            }, () => Task.FromCanceled(new CancellationToken(true)));
        }

        /// <summary>
        /// Hook for subclasses, called inside the lock and the open batch before the renamed
        /// entries are moved in the map.
        /// </summary>
        protected virtual void OnServerItemsRenamed(IReadOnlyList<(CategoryItem LocalItem, ICategoryRepositoryItem ServerItem)> renamedItems)
        {
        }

        /// <summary>
        /// Queues the given items for upload, refusing when the account is read-only.
        /// </summary>
        private void Add(IEnumerable<ICategoryRepositoryItem> items)
        {
            if (IsReadOnly)
            {
                throw new ReadOnlyAccountException(account, Common.UnableSaveItemToReadonlyFolder);
            }

            EnqueueUpload(items, true);
        }

        /// <summary>
        /// Returns the stored category for the name. A live one with a server id makes this throw;
        /// a deleted or still-pending one is revived with the new values. Otherwise a new category
        /// is created, stored and queued for upload.
        /// </summary>
        public CategoryItem Add(string name, int? color, int shortcut, int priority, ItemType types)
        {
            if (IsReadOnly)
            {
                throw new ReadOnlyAccountException(account, Common.UnableSaveItemToReadonlyFolder);
            }

            using (InstanceLock.EnterScope())
            {
                if (categories.TryGetValue(name, out var category))
                {
                    // Only stored entries are revived; a placeholder without a key falls through
                    // to creating a new category.
                    if (category.DataObject.Oid > 0)
                    {
                        // Нельзя добавить, так как категория уже есть и не удалена.
                        if ((category.Flags & CategoryObjectFlags.Deleted) == 0 && category.UniqueId is not null)
                        {
                            throw new CategoryNameException($"category with the name {category.Name} already exists");
                        }

                        // "flags" is always written, because Deleted is cleared and the type bits
                        // may change.
                        var changedFields = new List<string>() { "flags" };

                        category.DataObject.Flags &= ~CategoryObjectFlags.Deleted;

                        if (color is null)
                        {
                            if (category.HasColor)
                            {
                                // Only color changes mark the revived category Unsynchronized;
                                // priority, shortcut and type changes alone are stored without an
                                // upload.
                                category.DataObject.Flags |= CategoryObjectFlags.WithoutColor | CategoryObjectFlags.Unsynchronized;
                            }
                        }
                        else
                        {
                            if (category.WithoutColor)
                            {
                                category.DataObject.Flags &= ~CategoryObjectFlags.WithoutColor;
                                category.DataObject.Flags |= CategoryObjectFlags.Unsynchronized;
                            }

                            if ((category.Color & 0xFFFFFF) != (color.Value & 0xFFFFFF))
                            {
                                changedFields.Add("color");
                                category.DataObject.Color = color.Value;
                                category.DataObject.Flags |= CategoryObjectFlags.Unsynchronized;
                            }
                        }

                        if (category.Priority != priority)
                        {
                            changedFields.Add("priority");
                            category.DataObject.Priority = priority;
                        }

                        if (category.Shortcut != shortcut)
                        {
                            changedFields.Add("shortcut");
                            category.DataObject.Shortcut = shortcut;
                        }

                        if (category.ParentTypes != types)
                        {
                            // The item types live in the flag bits from 16 upwards. For example,
                            // types 0x3 become 0x30000 after the type bits are cleared.
                            category.DataObject.Flags &= ~(CategoryObjectFlags)unchecked((int)0xFFFF0000); // the type bits
                            category.DataObject.Flags |= (CategoryObjectFlags)((uint)types << 16);
                        }

                        ICategoryRepositoryItem[] items = [category.DataObject];
                        repository.Modify(items, changedFields);
                        OnItemsChanged(changedFields, [category]);

                        if ((category.DataObject.Flags & CategoryObjectFlags.Unsynchronized) != 0)
                        {
                            EnqueueUpload(items, true);
                        }

                        return category;
                    }
                }

                // The color is stored as its low 24 bits, or 0 with WithoutColor set when no color
                // is given.
                var newCategory = new CategoryItem(managementAccount, name, (color ?? 0) & 0xFFFFFF, priority, shortcut, false, false, false, types);
                newCategory.DataObject.Flags |= CategoryObjectFlags.Unsynchronized;
                if (color is null)
                {
                    newCategory.DataObject.Flags |= CategoryObjectFlags.WithoutColor;
                }

                // The stored copy, with its new key, replaces the temporary object and is the one
                // put into the map.
                newCategory = AddCategories([newCategory.DataObject]).First();
                categories[name] = newCategory;

                // A placeholder that held the name is reported as changed, since the map now holds
                // a different object for it.
                if (category is not null)
                {
                    OnItemsChanged(BASE_PROPERTIES, [category]);
                }

                // This also enqueues the upload and checks the read-only state a second time.
                Add([newCategory.DataObject]);
                OnItemsAdded([newCategory]);

                return newCategory;
            }
        }

        /// <summary>
        /// Applies color, shortcut, priority and name changes to the named category, then hands the
        /// changed fields to the private Modify for storage and upload. An unknown name does
        /// nothing.
        /// </summary>
        public void Modify(string name, string newName, int? color, int shortcut, int priority)
        {
            using (InstanceLock.EnterScope())
            {
                if (!TryGetCategory(name, out var cat))
                {
                    return;
                }

                // The copy taken before any edit is passed on as the original, for restoring it in
                // a read-only account and for re-keying on rename.
                var oldItem = (ICategoryRepositoryItem)cat.DataObject.Copy();
                var newFields = new List<string>();
                Dictionary<string, string>? newNameToOldName = null;

                if (color is not null)
                {
                    if (cat.WithoutColor)
                    {
                        cat.DataObject.Flags &= ~CategoryObjectFlags.WithoutColor;
                        newFields.Add("flags");
                    }

                    // The new color is compared with the low 24 bits of the current one and is
                    // stored as given.
                    if (color.Value != (cat.Color & 0xFFFFFF))
                    {
                        cat.DataObject.Color = color.Value;
                        newFields.Add("color");
                    }
                }
                else if (cat.HasColor)
                {
                    cat.DataObject.Flags |= CategoryObjectFlags.WithoutColor;
                    newFields.Add("flags");
                }

                if (cat.Shortcut != shortcut)
                {
                    cat.DataObject.Shortcut = shortcut;
                    newFields.Add("shortcut");
                }

                if (cat.Priority != priority)
                {
                    cat.DataObject.Priority = priority;
                    newFields.Add("priority");
                }

                // Blank names are ignored and system categories cannot be renamed. A rename clears
                // Localize, so "flags" must be persisted too.
                if (cat.Name != newName && !string.IsNullOrWhiteSpace(newName) && !cat.IsSystemCategory)
                {
                    (newNameToOldName ??= [])[newName] = cat.Name;
                    cat.DataObject.Name = newName;
                    cat.DataObject.Flags &= ~CategoryObjectFlags.Localize;
                    newFields.Add("name");

                    if (!newFields.Contains("flags"))
                    {
                        newFields.Add("flags");
                    }
                }

                if (newFields.Count > 0)
                {
                    // The private Modify may append "flags" to newFields, so the notification
                    // below can list it too.
                    Modify([new(cat.DataObject, oldItem)], newFields);
                    OnItemsChanged(newFields, [cat], newNameToOldName);
                }
            }
        }

        /// <summary>
        /// Marks the named category Deleted, stores the flag, reports it and queues the server
        /// delete; an unknown name does nothing. A category without a server id is dropped by
        /// EnqueueDelete's filter and stays marked Deleted.
        /// </summary>
        public void Remove(string name)
        {
            using (InstanceLock.EnterScope())
            {
                if (!categories.TryGetValue(name, out var cat))
                {
                    return;
                }

                // In a read-only account the stored Deleted flag is cleared before throwing.
                if (IsReadOnly)
                {
                    // отмена удаления локально
                    cat.DataObject.Flags &= ~CategoryObjectFlags.Deleted;
                    repository.ModifyItem(cat.DataObject, MODIFIED_FLAGS);
                    throw new ReadOnlyAccountException(account, Common.UnableRemoveItemFromReadonlyAccount);
                }

                cat.DataObject.Flags |= CategoryObjectFlags.Deleted;
                if (!DeletedCategoriesAreRemovedFromItems)
                {
                    cat.DataObject.Flags |= CategoryObjectFlags.WithoutColor;
                }

                repository.ModifyItem(cat.DataObject, MODIFIED_FLAGS);
                OnItemsChanged(MODIFIED_FLAGS, [cat]);
                EnqueueDelete([cat.DataObject], true);
            }
        }

        /// <summary>
        /// Default treats every pair as changed; subclasses return false to keep a pair from being
        /// marked Unsynchronized and uploaded.
        /// </summary>
        protected virtual bool IsItemModified(RepositoryItemPair<ICategoryRepositoryItem> item) => true;

        /// <summary>
        /// Stores edited items and decides whether they need an upload. When the current thread's
        /// synchronizer context says to skip, nothing is stored here.
        /// </summary>
        private void Modify(IEnumerable<RepositoryItemPair<ICategoryRepositoryItem>> items, List<string> fields)
        {
            if (ThreadSynchronizerContext.CurrentContext?.SkipSynchronizer == true)
            {
                return;
            }

            if (IsReadOnly)
            {
                // отмена изменений элементов в readonly аккаунте.
                if (fields.Any(field => !Array.Exists(allowForReadOnlyFields, b => b == field)))
                {
                    // значит изменились не поля которые можно изменить для readonly.
                    repository.Remove(items.Select(i => i.Item));
                    repository.Add(items.Select(i => i.OriginalItem));
                }

                return;
            }

            // A rename moves the map entry to the new key, so "Home" renamed to "Family" is found
            // under "Family" afterwards.
            if (fields.Contains("name"))
            {
                foreach (var (item, oldItem) in items)
                {
                    if (oldItem is not null && oldItem.Name != item.Name && categories.Remove(oldItem.Name, out var category))
                    {
                        categories[item.Name] = category;
                    }
                }
            }

            // Fields ["priority"] are stored with Unsynchronized cleared and no upload, while
            // ["priority", "color"] goes on to the upload path. An empty list also takes this
            // path.
            if (fields.All(field => Array.Exists(skipUploadFields, b => b == field)))
            {
                repository.Modify(items.Select(p =>
                {
                    p.Item.Flags &= ~CategoryObjectFlags.Unsynchronized;
                    return p.Item;
                }), fields);

                return;
            }

            List<ICategoryRepositoryItem>? modifiedItems = null;
            foreach (var item in items)
            {
                if (IsItemModified(item))
                {
                    modifiedItems ??= [];
                    item.Item.Flags |= CategoryObjectFlags.Unsynchronized;
                    modifiedItems.Add(item.Item);
                }
            }

            if (modifiedItems is null || modifiedItems.Count == 0)
            {
                return;
            }

            // Ensures the Unsynchronized flag set above is stored with the other fields; this
            // changes the caller's list.
            if (!fields.Contains("flags"))
            {
                fields.Add("flags");
            }

            repository.Modify(modifiedItems, fields);
            EnqueueUpload(modifiedItems);
        }

        /// <summary>
        /// Returns a cancelled task while offline and a completed one when a subclass vetoes;
        /// otherwise it starts the merge, which can still return a cancelled task if the account
        /// goes offline.
        /// </summary>
        public Task SynchronizeAsync(CancellationToken cancellationToken)
        {
            if (queue is null)
            {
                return Task.FromCanceled(new CancellationToken(true));
            }

            if (!ShouldSynchronize())
            {
                return Task.CompletedTask;
            }

            return EnqueueSynchronize(cancellationToken);
        }

        /// <summary>
        /// Stores the items and returns them, with their new keys, as categories of the managing account.
        /// </summary>
        private List<CategoryItem> AddCategories(IEnumerable<ICategoryRepositoryItem> items)
        {
            return repository.Add(repository, items).Select(i => new CategoryItem(managementAccount, i)).ToList();
        }

        /// <summary>
        /// Follows BindingAccount links while each link is itself bindable, then casts the last
        /// one, which throws if it is not an account manager.
        /// </summary>
        private static IAccountManagerAsAccountWithCategoriesManagement getAccountManager(SynchronizableAccount account)
        {
            IBindingAccount bindedAccount = account.BindingAccount;
            while (bindedAccount is IBindableAccount bindable)
            {
                bindedAccount = bindable.BindingAccount;
            }

            return (IAccountManagerAsAccountWithCategoriesManagement)bindedAccount;
        }

        /// <summary>
        /// Disposes the repository before the database context it was built on.
        /// </summary>
        public void Dispose()
        {
            repository.Dispose();
            singleFileDatabaseContext?.Dispose();
        }

        /// <summary>
        /// Result of one item in an upload or delete stream. The concrete types are private, so
        /// subclasses create them only through these factories and the enqueue methods switch on
        /// the type.
        /// </summary>
        public abstract class SyncResult(ICategoryRepositoryItem item)
        {
            public ICategoryRepositoryItem Item { get; } = item;

            public static SyncResult Commit(ICategoryRepositoryItem item) => new CommitResult(item);

            public static SyncResult Skip(ICategoryRepositoryItem item) => new SkipResult(item);

            public static SyncResult Error(ICategoryRepositoryItem item, string message, bool transient) => new ErrorResult(item, message, transient);

            public static SyncResult Remove(ICategoryRepositoryItem item) => new RemoveResult(item);

            public static SyncResult Revert(ICategoryRepositoryItem item, ICategoryRepositoryItem revertedItem) => new RevertResult(item, revertedItem);
        }

        private sealed class CommitResult(ICategoryRepositoryItem item) : SyncResult(item);

        private sealed class SkipResult(ICategoryRepositoryItem item) : SyncResult(item);

        /// <summary>
        /// Its message is written to the worker log when a delete fails.
        /// </summary>
        private sealed class ErrorResult(ICategoryRepositoryItem item, string message, bool transient) : SyncResult(item)
        {
            public string Message { get; } = message;

            public bool Transient { get; } = transient;
        }

        private sealed class RemoveResult(ICategoryRepositoryItem item) : SyncResult(item);

        private sealed class RevertResult(ICategoryRepositoryItem item, ICategoryRepositoryItem revertedItem) : SyncResult(item)
        {
            public ICategoryRepositoryItem RevertedItem { get; } = revertedItem;
        }

        /// <summary>
        /// Объект для группировки событий категорий, возникающих при выполнении методов синхронизатора, в одно событие.
        /// При создании объект перехватывает все БД и событий категорий вплодь до использования его освобождения.
        /// </summary>
        private class BatchOperation(CategoriesSynchronizer synchronizer) : IDisposable
        {
            /// <summary>
            /// Nulled after the first Dispose, so disposing the same object twice releases the
            /// batch only once.
            /// </summary>
            private CategoriesSynchronizer? synchronizer = synchronizer;

            /// <inheritdoc/>
            public void Dispose()
            {
                synchronizer?.ReleaseBatch();
                synchronizer = null;
            }
        }
    }
}
