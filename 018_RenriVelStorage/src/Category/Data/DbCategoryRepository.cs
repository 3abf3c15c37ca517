/*
 * Keeps categories in the SQLite table Categories. Store takes a new primary key, inserts the row
 * through Add and returns a new item carrying that key. Update writes only the named columns, one
 * transaction per item. FindByOids fills results from objectCache first; for oids not in the cache
 * it runs one batched query of at most 20 ids under the database read lock, and puts each row it
 * reads back into the cache.
 */
namespace RenriVel.Storage.Category.Data;

using System;
using System.Collections.Generic;
using System.Data.Common;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using Microsoft.Data.Sqlite;

public partial class DbCategoryRepository(DataStore dataStore, string dbLocation = "",
    SingleFileDatabaseContext? singleFileDatabaseContext = null)
    : DbRepository<ICategoryRepositoryItem>(
    dataStore, dbLocation, "Categories", singleFileDatabaseContext,
    new string[] { "categories" }, [], false)
{
  // Maps each oid being fetched to its slot in the caller's items array. It is cleared at the
  // start of each batch; its capacity of 20 matches the batch limit.
  private readonly Dictionary<ulong, int> oidsToIndex = new(20);
  // Built on the first uncached lookup, with twenty id parameters, then reused under the
  // objectCache lock.
  private SqliteCommand? loadOidsCommand;

  // Turns one row's column values into a CategoryRepositoryItem.
  private static ICategoryRepositoryItem Load(ulong id, string? uniqueId, CategoryObjectFlags flags,
      string name, int color, int priority, int shortcut)
  {
    return new CategoryRepositoryItem(id, uniqueId, flags, name, color, priority, shortcut);
  }

  // The color is masked to 24 bits: 0x12345678 is stored as 0x345678. The given item is not
  // changed; the caller gets a new item carrying the key.
  protected override ICategoryRepositoryItem Store(ICategoryRepositoryItem item)
  {
    var id = GetPrimaryKey();
    Add(id, item.UniqueId, item.Name, (ulong) item.Color & 0xffffffL, item.Flags, item.Priority,
        item.Shortcut);
    return new CategoryRepositoryItem(id, item);
  }

  // Each item gets its own transaction, committed after all its properties are written. An unknown
  // property name throws before Commit, so that item's writes are left uncommitted, while items
  // handled before it stay committed.
  protected override void Update(IEnumerable<ICategoryRepositoryItem> items,
      IEnumerable<string> propertyNames)
  {
    foreach (var item in items)
      using (var scope = databaseConnection.BeginTransaction(true))
      {
        foreach (var propertyName in propertyNames)
          switch (propertyName)
          {
            // Names are matched exactly, so they must be the lowercase column names.
            case """name""":
              UpdateCategoryName(scope, item.Oid, item.Name);
              break;
            case """uniqueId""":
              UpdateCategoryUniqueId(scope, item.Oid, item.UniqueId);
              break;
            case """color""":
              // The same 24-bit color mask as in Store.
              UpdateCategoryColor(scope, item.Oid, item.Color & 0xffffffL);
              break;
            case """flags""":
              UpdateCategoryFlags(scope, item.Oid, (int) item.Flags);
              break;
            case """priority""":
              UpdateCategoryPriority(scope, item.Oid, item.Priority);
              break;
            case """shortcut""":
              UpdateCategoryShortcut(scope, item.Oid, item.Shortcut);
              break;
            default:
              throw new NotSupportedException();
          }
        scope.Commit();
      }
  }

  // Fills items[i] with the category for oids[i]. It throws NotSupportedException for more than 20
  // oids or when items is shorter than oids. An oid with no row leaves its slot null.
  public sealed override void FindByOids(IList<ulong> oids,
      ICategoryRepositoryItem?[] items)
  {
    ThrowIfDisposed();
    var count = oids.Count;
    if (count > 20 || items.Length < count)
      throw new NotSupportedException();
    // The first pass takes only the cache lock. When every oid is cached, the method returns
    // without taking the database lock.
    var oidsAreNotCached = false;
    lock (objectCache)
    {
      for (var i = 0; i < count; ++i)
        oidsAreNotCached |= !objectCache.TryGetValue(oids[i], out items[i]);
    }
    if (!oidsAreNotCached)
      return;
    // Disposal is checked again after waiting for the read lock, because the repository may have
    // been disposed in the meantime.
    using var scope = databaseLock.ReadLock();
    ThrowIfDisposed();
    // The cache is read again for empty slots, so entries that another thread added since the
    // first pass are not queried.
    lock (objectCache)
    {
      if (loadOidsCommand is null)
      {
        loadOidsCommand = databaseConnection.CreateCommand();
        loadOidsCommand.CommandText
            = """SELECT "id", "uniqueId", "flags", "name", "color", "priority", "shortcut" FROM """
            + indexTable + """ WHERE id in (@id1, @id2, @id3, @id4, @id5, @id6, @id7, @id8, @id9, @id10, @id11, @id12, @id13, @id14, @id15, @id16, @id17, @id18, @id19, @id20)""";
        for (var i = 1; i <= 20; ++i)
          loadOidsCommand.AddParameter($"""@id{i}""", 0);
      }
      oidsToIndex.Clear();
      var resultCount = 0;
      for (var i = 0; i < count; ++i)
      {
        if (items[i] is not null)
          continue;
        objectCache.TryGetValue(oids[i], out items[i]);
        if (items[i] is not null)
          continue;
        // The k-th uncached oid goes into the k-th parameter, and its slot is remembered. For oids
        // [5, 7, 9] with only 7 cached, @id1 = 5, @id2 = 9 and the map is {5→0, 9→2}.
        loadOidsCommand.Parameters[resultCount++].Value = oids[i];
        oidsToIndex[oids[i]] = i;
      }
      if (resultCount == 0)
        return;
      // Unused parameters are reset to -1 instead of keeping oids bound by an earlier call, whose
      // rows would have no entry in oidsToIndex.
      for (var i = resultCount; i < 20; ++i)
        loadOidsCommand.Parameters[i].Value = -1;
      loadOidsCommand.Transaction = null;
      // The reader runs while the objectCache lock is still held, so cache writes from this batch
      // are not interleaved with other lookups.
      using var reader = loadOidsCommand.ExecuteReader();
      while (reader.Read())
      {
        var item = Load(
            (ulong) reader.GetInt64(0),
            reader.IsDBNull(1) ? null : reader.GetString(1),
            (CategoryObjectFlags) reader.GetInt32(2),
            reader.GetString(3),
            reader.GetInt32(4),
            reader.GetInt32(5),
            reader.GetInt32(6)
        );
        // Every returned row's id was bound from oidsToIndex, so this lookup finds its slot.
        var index = oidsToIndex[item.Oid];
        items[index] = item;
        // Caching the row lets later calls answer from the first pass without a query.
        objectCache[item.Oid] = item;
      }
    }
  }

  public override int HighestSupportedVersion => 8;

  // The base cleanup runs first. Each command is null if the matching method was never called,
  // hence the null-conditional calls.
  protected override void OnDisposingGeneratedCode()
  {
    base.OnDisposingGeneratedCode();
    loadOidsCommand?.Dispose();
    __AddCommand0?.Dispose();
    __UpdateCategoryNameCommand0?.Dispose();
    __UpdateCategoryUniqueIdCommand0?.Dispose();
    __UpdateCategoryColorCommand0?.Dispose();
    __UpdateCategoryFlagsCommand0?.Dispose();
    __UpdateCategoryPriorityCommand0?.Dispose();
    __UpdateCategoryShortcutCommand0?.Dispose();
  }
}
