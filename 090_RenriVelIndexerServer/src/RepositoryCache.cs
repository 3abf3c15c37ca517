/*
 * Keeps up to a fixed number of open repositories per account path, in two independent
 * dictionaries: attachment-index repositories and item repositories. A lookup returns a cached
 * payload on a hit. On a miss it creates the repository, evicts the oldest entries by creation
 * ticks to make room, and stores the new one. The cache owns every payload it stores and disposes
 * it on eviction, invalidation, type mismatch or Dispose. A repository handed out earlier can
 * therefore be disposed later by the cache.
 */
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Data;
using RenriVel.Storage.IndexedAttachment.Data;
using Microsoft.Extensions.Logging;

namespace RenriVel.Indexer.Server;

/// <param name="Payload">Contained value</param>
/// <typeparam name="T">Payload type, must be <see cref="IDisposable"/></typeparam>
public record RepositoryCacheItem<T>(T Payload) where T : IDisposable
{
    /// <summary>
    /// Used by Add to record the account type; the single-argument form leaves AccountType at its
    /// default.
    /// </summary>
    public RepositoryCacheItem(T payload, AccountType accountType)
        : this(payload)
        => AccountType = accountType;

    public T Payload { get; init; } = Payload;

    /// <summary>
    /// Ticks of creation time, defaulted to <see cref="DateTime.UtcNow"/>
    /// </summary>
    public long Created { get; init; } = DateTime.UtcNow.Ticks;

    /// <summary>
    /// Account type of the related account
    /// </summary>
    public AccountType AccountType { get; init; }
}

/// <summary>
/// Provides cached access to account repositories.
/// </summary>
public class RepositoryCache : IDisposable
{
    /// <summary>
    /// The bound applies to each dictionary on its own, not to their sum.
    /// </summary>
    private readonly int size;
    private readonly ILogger<RepositoryCache> logger;
    private readonly DataStore dataStore;

    /// <summary>
    /// Keys are account paths compared case-insensitively, so paths that differ only in casing
    /// share one entry.
    /// </summary>
    private readonly IDictionary<string, RepositoryCacheItem<DbIndexedAttachmentRepository>> idxAttachmentRepos
        = new Dictionary<string, RepositoryCacheItem<DbIndexedAttachmentRepository>>(StringComparer.OrdinalIgnoreCase);
    private readonly IDictionary<string, RepositoryCacheItem<ItemRepositories>> itemRepos
        = new Dictionary<string, RepositoryCacheItem<ItemRepositories>>(StringComparer.OrdinalIgnoreCase);

    public RepositoryCache(
        ILogger<RepositoryCache> logger,
        DataStore dataStore,
        int size)
    {
        this.logger = logger;
        this.dataStore = dataStore;
        this.size = size;
    }

    /// <summary>
    /// Disposes every cached payload, including repositories already returned to callers, then
    /// empties both dictionaries.
    /// </summary>
    public void Dispose()
    {
        foreach (RepositoryCacheItem<DbIndexedAttachmentRepository> item in idxAttachmentRepos.Values)
            DiscardCacheItemValue(item);

        foreach (RepositoryCacheItem<ItemRepositories> item in itemRepos.Values)
            DiscardCacheItemValue(item);

        idxAttachmentRepos.Clear();
        itemRepos.Clear();
    }

    /// <returns>Cached (if requested and existed earlier) or newly created (and possibly cached) repository.</returns>
    public DbIndexedAttachmentRepository GetIdxAttachmentRepository(string accountPath, AccountType _)
    {
        if (idxAttachmentRepos.TryGetValue(accountPath, out RepositoryCacheItem<DbIndexedAttachmentRepository>? item))
            return item.Payload;

        DbIndexedAttachmentRepository attachmentRepository = new(dataStore, accountPath, dataStore.CreateSingleFileDatabaseContext(System.IO.Path.Combine(dataStore.Location, accountPath), ItemRepositories.SingleFileDatabaseName));
        // Stored with the default AccountType; the account type argument plays no part in this
        // cache.
        Add(idxAttachmentRepos, accountPath, (attachmentRepository, default(AccountType)));
        return attachmentRepository;
    }

    /// <returns>Cached (if requested and existed earlier) or newly created (and possibly cached) repository.</returns>
    public ItemRepositories GetItemRepositories(string accountPath, AccountType accountType)
    {
        if (itemRepos.TryGetValue(accountPath, out RepositoryCacheItem<ItemRepositories>? item))
        {
            // An entry is reused only when the account type matches. Otherwise it is removed and
            // disposed, and a fresh repository of the requested type replaces it.
            if (accountType == item.AccountType)
                return item.Payload;

            logger.LogDebug("Located {RepositoryPath} item repositories are of different type ({StoredAccountType}) than requested ({RequestedAccountType}).", accountPath, item.AccountType, accountType);
            itemRepos.Remove(accountPath);
            DiscardCacheItemValue(item);
        }

        ItemRepositories repositories = new(dataStore, new DummyMailClassifier(), account: null, accountPath, accountType, null, null);
        Add(itemRepos, accountPath, (repositories, accountType));
        return repositories;
    }

    public void Invalidate(string accountPath)
    {
        // Removes and disposes both repository kinds for the path; a path that is absent just logs
        // false for that kind.
        bool idxAttachmentRemoved = DiscardCacheItem(idxAttachmentRepos, accountPath);
        bool itemRemoved = DiscardCacheItem(itemRepos, accountPath);
        logger.LogDebug("Requested cached repositories {RepositoryPath} removal results: DbIndexedAttachmentRepository({RemovedIdxAttachment}), ItemRepositories({RemovedItem}).", accountPath, idxAttachmentRemoved, itemRemoved);
    }

    private static void DiscardCacheItemValue<T>(RepositoryCacheItem<T>? item)
        where T : IDisposable
    {
        if (item is not null)
            item.Payload.Dispose();
    }

    /// <summary>
    /// Returns true only when the key existed and was removed, and only then is its payload
    /// disposed.
    /// </summary>
    private static bool DiscardCacheItem<T>(IDictionary<string, RepositoryCacheItem<T>> index, string key)
        where T : IDisposable
    {
        bool allRemoved = true;
        bool removed = index.TryGetValue(key, out RepositoryCacheItem<T>? item)
            && index.Remove(key);
        if (allRemoved &= removed)
            DiscardCacheItemValue(item);
        return removed;
    }

    private void DiscardOldestItemIfNeeded<T>(IDictionary<string, RepositoryCacheItem<T>> index)
        where T : IDisposable
    {
        // Makes room for exactly one insert: size 10 with 10 entries gives 10 - 10 + 1 = 1
        // eviction, and 9 entries give 0. Hits never update Created, so eviction follows creation
        // order, not last use.
        int countToRemove = index.Count - size + 1;
        if (countToRemove <= 0)
            return;
        // ToArray snapshots the victims so removing keys does not disturb the enumeration.
        foreach (KeyValuePair<string, RepositoryCacheItem<T>> victim
            in index.OrderBy(kv => kv.Value.Created).Take(countToRemove).ToArray())
        {
            logger.LogDebug("Discarding old cached repository {RepositoryType} {RepositoryPath}.", typeof(T).Name, victim.Key);
            index.Remove(victim.Key);
            DiscardCacheItemValue(victim.Value);
        }
    }

    private void Add<T>(IDictionary<string, RepositoryCacheItem<T>> index, string key, (T, AccountType) value)
        where T : IDisposable
    {
        // Eviction runs before the insert, so the count stays at most size. Dictionary.Add throws
        // on an existing key; callers reach it only after a miss or a removal.
        DiscardOldestItemIfNeeded(index);
        logger.LogDebug("Caching new repository {RepositoryType} {RepositoryPath}.", typeof(T).Name, key);
        index.Add(key, new RepositoryCacheItem<T>(value.Item1, value.Item2));
    }
}
