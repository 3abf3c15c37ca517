/*
 * Keeps scratch-pad rows for Spotlight indexing in a single SQLite table and turns them into
 * IScratchPadItem objects. Writes go through the base repository's Store and Update overrides,
 * which call the attribute-declared INSERT and UPDATE methods. Reads either build a filtered
 * SELECT one clause at a time (GetItems, Exists) or fetch up to 20 rows by id through a cached
 * command, checking and filling the shared object cache (FindByOids). Public reads and Clear take
 * the base databaseLock first, and FindByOids also locks objectCache so its reusable command and
 * id map are touched by one caller at a time.
 */
using RenriVel.Storage;
using RenriVel.Storage.Data;
using Microsoft.Data.Sqlite;
using System.Data;
using System.Text;

namespace RenriVel.Mac.Spotlight;

public partial class SpotlightIndexerRepository(DataStore dataStore, string dbLocation)
    : DbRepository<IScratchPadItem>(dataStore, dbLocation, MainTableName, null, [MainFilename], [], false)
{
    internal const string MainFilename = "spotlight";
    internal const string MainTableName = "Scratchpad";

    /// <summary>
    /// Case-insensitive allow-list of column names; AddOrderBy ignores any orderBy value outside
    /// it, so free text is never spliced into the SQL.
    /// </summary>
    static readonly HashSet<string> OrderByFields = new(StringComparer.OrdinalIgnoreCase)
    {
        "id", "scratchType", "subType", "accountId", "itemType", "ulongValue", "stringValue"
    };

    /// <summary>
    /// Built on the first FindByOids call that misses the cache, then reused with new parameter
    /// values; it is disposed in OnDisposingGeneratedCode.
    /// </summary>
    SqliteCommand? loadOidsCommand;

    public override int HighestSupportedVersion => 2;

    public void Clear()
    {
        // The write lock is taken before the transaction so no reader sees the table half-emptied;
        // the DELETE only becomes visible at Commit.
        using var l = databaseLock.WriteLock();
        using var tran = databaseConnection.BeginTransaction();
        DeleteAll();
        tran.Commit();
    }

    [ExecuteDbCommand(@"SELECT * FROM Scratchpad WHERE (@scratchType IS NULL OR scratchType = @scratchType) AND (@subType IS NULL OR subType = @subType) AND (@accountId IS NULL OR accountId = @accountId) AND (@itemType IS NULL OR itemType = @itemType);")]
    private partial ITypedDataReader<IScratchPadItem> LoadItems(
        ScratchType scratchType,
        string? accountId,
        ItemType? itemType,
        SubType? subType);

    /// <summary>
    /// Builds the item with its stored id; the parameter order matches the table's column order
    /// used by both reader paths.
    /// </summary>
    static IScratchPadItem Load(ulong id,
        ScratchType scratchType,
        SubType subType,
        string? accountId,
        ItemType itemType,
        ulong ulongValue,
        string? stringValue)
    {
        return new ScratchPadItem(id)
        {
            ScratchType = scratchType,
            SubType = subType,
            AccountId = accountId,
            ItemType = itemType,
            UlongValue = ulongValue,
            StringValue = stringValue
        };
    }

    /// <summary>
    /// Reads by ordinal, so it expects SELECT * to return id, scratchType, subType, accountId,
    /// itemType, ulongValue, stringValue in that order; null accountId or stringValue columns
    /// become null strings.
    /// </summary>
    static IScratchPadItem Load(IDataReader reader)
    {
        return Load(
            (ulong)reader.GetInt64(0),
            (ScratchType)reader.GetInt32(1),
            (SubType)reader.GetInt32(2),
            reader.IsDBNull(3) ? null : reader.GetString(3),
            (ItemType)reader.GetInt32(4),
            (ulong)reader.GetInt64(5),
            reader.IsDBNull(6) ? null : reader.GetString(6));
    }

    [ExecuteDbCommand(@"INSERT INTO Scratchpad (id, scratchType, subType, accountId, itemType, ulongValue, stringValue) VALUES (@id, @scratchType, @subType, @accountId, @itemType, @ulongValue, @stringValue);")]
    private partial void AddItem(
        ulong id,
        ScratchType scratchType,
        SubType subType,
        string? accountId,
        ItemType itemType,
        ulong ulongValue,
        string? stringValue);

    protected override IScratchPadItem Store(IScratchPadItem item)
    {
        // The id comes from the base repository rather than from the incoming item, so the row and
        // the returned copy share the new key.
        var oid = GetPrimaryKey();

        AddItem(
            oid,
            item.ScratchType,
            item.SubType,
            item.AccountId,
            item.ItemType,
            item.UlongValue,
            item.StringValue);

        // A fresh item is returned because the caller's item does not carry the new id.
        return new ScratchPadItem(oid)
        {
            ScratchType = item.ScratchType,
            SubType = item.SubType,
            AccountId = item.AccountId,
            ItemType = item.ItemType,
            UlongValue = item.UlongValue,
            StringValue = item.StringValue
        };
    }

    [ExecuteDbCommand(@"UPDATE Scratchpad SET ulongValue = @ulongValue, stringValue = @stringValue WHERE id = @id;")]
    private partial void UpdateItem(ulong id, ulong ulongValue, string? stringValue);

    [ExecuteDbCommand(@"DELETE FROM Scratchpad;")]
    private partial void DeleteAll();

    protected override void Update(IEnumerable<IScratchPadItem> items, IEnumerable<string> propertyNames)
    {
        // Only ulongValue and stringValue are written; propertyNames is not consulted, so changes
        // to other fields of an item are not saved.
        foreach (var item in items)
        {
            UpdateItem(item.Oid, item.UlongValue, item.StringValue);
        }
    }

    public bool Exists(ScratchType? scratchType, string? accountId = null, ItemType? itemType = null, SubType? subType = null)
    {
        using var l = databaseLock.ReadLock();
        using var cmd = GetExistsCommand(scratchType, accountId, itemType, subType);
        // The query yields 1 or 0 from SQL EXISTS, so comparing with 1 gives the boolean.
        return 1 == (long)cmd.ExecuteScalarClearParams(_ => { });
    }

    public List<IScratchPadItem> GetItems(
    ScratchType scratchType,
    string? accountId = null,
    ItemType? itemType = null,
    SubType? subType = null,
    ulong? ulongValue = null,
    int maxCount = 50,
    string? orderBy = null, string? ascDesc = null)
    {
        using var l = databaseLock.ReadLock();
        // scratchType is not nullable here, so every GetItems query filters on it; the other
        // filters apply only when non-null.
        using var cmd = GetItemsCommand(
            scratchType,
            accountId,
            itemType,
            subType,
            maxCount,
            orderBy, ascDesc,
            ulongValue);

        var items = new List<IScratchPadItem>();
        using var reader = cmd.ExecuteReader();
        while (reader.Read())
        {
            items.Add(Load(reader));
        }

        return items;
    }

    public IDisposable ReservedLock() => databaseLock.ReservedLock();

    protected IDbCommand GetItemsCommand(
        ScratchType? scratchType,
        string? accountId,
        ItemType? itemType = null,
        SubType? subType = null,
        int maxCount = 50,
        string? orderBy = null, string? ascDesc = null,
        ulong? ulongValue = null)
    {
        // Counts the clauses added so far; the first AddWhere writes WHERE and the later ones
        // write AND.
        int where = 0;
        var sbCommand = new StringBuilder("SELECT * FROM Scratchpad");

        var command = databaseConnection.CreateCommand();
        AddWhere(command, ref where, sbCommand, "scratchType", (int?)scratchType);
        AddWhere(command, ref where, sbCommand, "subType", (int?)subType);
        AddWhere(command, ref where, sbCommand, "accountId", accountId);
        AddWhere(command, ref where, sbCommand, "itemType", (int?)itemType);
        AddWhere(command, ref where, sbCommand, "ulongValue", ulongValue);
        AddOrderBy(sbCommand, orderBy, ascDesc);
        // A maxCount of zero or less drops the LIMIT clause, returning all matching rows.
        AddLimit(command, sbCommand, maxCount <= 0 ? null : maxCount);
        sbCommand.Append(";");
        // With scratchType 3, accountId "a" and maxCount 50 the text is SELECT * FROM Scratchpad
        // WHERE scratchType = @scratchType AND accountId = @accountId LIMIT @maxCount; with three
        // bound parameters.
        command.CommandText = sbCommand.ToString();
        command.Prepare();
        return command;
    }

    protected IDbCommand GetExistsCommand(
        ScratchType? scratchType,
        string? accountId = null,
        ItemType? itemType = null,
        SubType? subType = null)
    {
        int where = 0;
        // The closing parenthesis added at the end wraps the filtered subquery, so the command
        // returns one scalar row.
        var sbCommand = new StringBuilder("SELECT EXISTS (SELECT 1 FROM Scratchpad");
        var command = databaseConnection.CreateCommand();
        AddWhere(command, ref where, sbCommand, "scratchType", (int?)scratchType);
        AddWhere(command, ref where, sbCommand, "subType", (int?)subType);
        AddWhere(command, ref where, sbCommand, "accountId", accountId);
        AddWhere(command, ref where, sbCommand, "itemType", (int?)itemType);

        sbCommand.Append(");");
        command.CommandText = sbCommand.ToString();
        command.Prepare();
        return command;
    }

    static void AddWhere(IDbCommand cmd, ref int where, StringBuilder text, string fieldName, string? value)
    {
        if (value == null)
            return;
        // Post-increment reads the old count, so only the first non-null filter gets WHERE.
        var and = where++ == 0 ? "WHERE" : "AND";
        text.Append($" {and} {fieldName} = @{fieldName}");
        AddParameter(cmd, "@" + fieldName, value);
    }

    static void AddWhere(IDbCommand cmd, ref int where, StringBuilder text, string fieldName, int? value)
    {
        if (value == null)
            return;
        var and = where++ == 0 ? "WHERE" : "AND";
        text.Append($" {and} {fieldName} = @{fieldName}");
        AddParameter(cmd, "@" + fieldName, value.Value);
    }

    static void AddWhere(IDbCommand cmd, ref int where, StringBuilder text, string fieldName, ulong? value)
    {
        if (value == null)
            return;
        var and = where++ == 0 ? "WHERE" : "AND";
        text.Append($" {and} {fieldName} = @{fieldName}");
        AddParameter(cmd, "@" + fieldName, value.Value);
    }

    static void AddOrderBy(StringBuilder text, string? fieldName, string? ascDesc)
    {
        if (string.IsNullOrWhiteSpace(fieldName) || !OrderByFields.Contains(fieldName.Trim()))
            return;
        var direction = ascDesc?.Trim();
        // The direction is kept only if it is ASC or DESC in any case; for example orderBy "
        // ulongValue " with ascDesc "desc" appends ORDER BY ulongValue desc, while ascDesc "up"
        // leaves the default order.
        var _ascDesc = string.IsNullOrEmpty(direction)
            || !(direction.Equals("ASC", StringComparison.OrdinalIgnoreCase) || direction.Equals("DESC", StringComparison.OrdinalIgnoreCase))
            ? string.Empty : " " + direction;
        text.Append($" ORDER BY {fieldName.Trim()}{_ascDesc}");
    }

    static void AddLimit(IDbCommand cmd, StringBuilder text, int? n)
    {
        if (n == null)
            return;
        text.Append($" LIMIT @maxCount");
        AddParameter(cmd, "@maxCount", n.Value);
    }

    // NOTE: copied source to allow faster performance in batch reads for the indexer.
    // - OPTIMIZE note: using an IList to avoid `params` array allocation
    public sealed override void FindByOids(IList<ulong> oids, IScratchPadItem?[] items)
    {
        ThrowIfDisposed();
        var count = oids.Count;
        // The 20 limit matches the fixed number of IN parameters in loadOidsCommand; items must
        // have room for every requested oid.
        if (count > 20 || items.Length < count)
            throw new NotSupportedException();
        var anyNull = false;
        lock (objectCache)
        {
            // This first pass needs no database lock; if every oid is cached the method returns
            // without touching SQLite.
            for (var i = 0; i < count; ++i)
                anyNull |= !objectCache.TryGetValue(oids[i], out items[i]);
        }

        if (!anyNull)
            return;
        using var l = databaseLock.ReadLock();
        // Checked again because disposal may have happened while waiting for the read lock.
        ThrowIfDisposed();
        lock (objectCache)
        {
            if (loadOidsCommand == null)
            {
                loadOidsCommand = databaseConnection.CreateCommand();
                loadOidsCommand.CommandText = "SELECT \"id\", \"scratchType\", \"subType\", \"accountId\", \"itemType\", \"ulongValue\", \"stringValue\" FROM " + indexTable + " WHERE id in (@id1, @id2, @id3, @id4, @id5, @id6, @id7, @id8, @id9, @id10, @id11, @id12, @id13, @id14, @id15, @id16, @id17, @id18, @id19, @id20)";
                for (var i = 1; i <= 20; ++i)
                    loadOidsCommand.AddParameter($"@id{i}", 0);
            }

            oidsToIndex.Clear();
            var currentIndex = 0;
            for (int i = 0; i < count; i++)
            {
                if (items[i] == null)
                {
                    // Another caller may have cached this oid between the two objectCache locks,
                    // so the cache is consulted again before querying.
                    objectCache.TryGetValue(oids[i], out items[i]);
                    if (items[i] == null)
                    {
                        // Missing oids fill parameters from the front; for oids [5, 9, 12] with 9
                        // cached, @id1 = 5, @id2 = 12 and the map holds 5→0 and 12→2.
                        loadOidsCommand.Parameters[currentIndex++].Value = oids[i];
                        oidsToIndex[oids[i]] = i;
                    }
                }
            }
            if (currentIndex == 0)
                return;
            // Unused slots get -1 so the fixed IN list only matches the requested ids.
            for (int i = currentIndex; i < 20; i++)
                loadOidsCommand.Parameters[i].Value = -1;
            // Cleared so the reused command does not keep a transaction set on it earlier.
            loadOidsCommand.Transaction = null;
            using var reader = loadOidsCommand.ExecuteReader();
            while (reader.Read())
            {
                var data = Load(
                    (ulong)reader.GetInt64(0),
                    (ScratchType)reader.GetInt32(1),
                    (SubType)reader.GetInt32(2),
                    reader.IsDBNull(3) ? null : reader.GetString(3),
                    (ItemType)reader.GetInt32(4),
                    (ulong)reader.GetInt64(5),
                    reader.IsDBNull(6) ? null : reader.GetString(6));

                // Each row returned is mapped back to its slot in items and added to objectCache;
                // oids with no row stay null.
                var dataIndex = oidsToIndex[data.Oid];
                items[dataIndex] = data;
                objectCache[data.Oid] = data;
            }
        }
    }
    /// <summary>
    /// Scratch map from oid to position in items, reused across FindByOids calls and only used
    /// while objectCache is locked.
    /// </summary>
    readonly Dictionary<ulong, int> oidsToIndex = new(20);
    protected override void OnDisposingGeneratedCode()
    {
        // Besides the base cleanup, this disposes the cached id command and the commands behind
        // the attribute-declared methods.
        base.OnDisposingGeneratedCode();
        loadOidsCommand?.Dispose();
        __LoadItemsCommand0?.Dispose();
        __AddItemCommand0?.Dispose();
        __UpdateItemCommand0?.Dispose();
        __DeleteAllCommand0?.Dispose();
    }
}
