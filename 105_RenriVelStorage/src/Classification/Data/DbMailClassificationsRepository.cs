/*
 * Stores per-address mail classification rules in one SQLite table, with one rule per lowercased
 * address and direction. The public classify and remove calls look up the rule with the base Find,
 * then change it through Modify, Add or Remove; the Store and Update overrides here write new rows
 * and classification changes. These overrides run prepared commands that are created on first use,
 * reused under commandLock with new parameter values, and disposed with the repository. FindByOids
 * serves rules from the shared object cache and loads missing ones, at most OidsPerQuery per call,
 * with one prepared query.
 */
#nullable enable

using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace RenriVel.Storage.Classification.Data;

/// <summary>
/// The SQLite store of an account's mail classification rules (table ClassificationRules in the
/// account's single-file database). Patterns are kept in lower case, so a rule matches an address
/// whatever its letter case.
/// </summary>
public class DbMailClassificationsRepository : DbRepository<IClassificationRuleRepositoryItem>, IMailClassificationsRepository
{
    /// <summary>
    /// Number of id placeholders in the load query, and so the most ids FindByOids accepts in one
    /// call.
    /// </summary>
    private const int OidsPerQuery = 20;
    private const string AddRuleSql = "INSERT INTO \"ClassificationRules\" (\"id\", \"pattern\", \"classification\", \"source\") VALUES (@id, @pattern, @classification, @source); SELECT @id";
    private const string UpdateRuleClassificationSql = "UPDATE \"ClassificationRules\" SET \"classification\"=@classification WHERE id=@id";

    private readonly object commandLock = new object();
    /// <summary>
    /// Maps each requested id to its slot in the caller's array while loading; shared between calls
    /// and used only under the objectCache lock.
    /// </summary>
    private readonly Dictionary<ulong, int> oidsToIndex = new(OidsPerQuery);
    /// <summary>
    /// Commands are created on first use and then reused with new parameter values.
    /// </summary>
    private SqliteCommand? loadOidsCommand;
    private SqliteCommand? addRuleCommand;
    private SqliteCommand? updateRuleClassificationCommand;

    public DbMailClassificationsRepository(DataStore dataStore, string dbLocation, SingleFileDatabaseContext singleFileDatabaseContext)
        : base(dataStore, dbLocation, "ClassificationRules", singleFileDatabaseContext, ["classifications"], [], false)
    {
    }

    /// <inheritdoc/>
    public override int HighestSupportedVersion => 1;

    public void ClassifyFromAs(MailAddress address, MailClassification classification) => ClassifyAs(address, MailSource.From, classification);

    public void ClassifyToAs(MailAddress address, MailClassification classification) => ClassifyAs(address, MailSource.To, classification);

    public void RemoveFrom(MailAddress address) => RemoveRule(address, MailSource.From);

    public void RemoveTo(MailAddress address) => RemoveRule(address, MailSource.To);

    public MailClassification? GetClassification(MailAddress address, MailSource source)
    {
        return FindRule(address, source)?.Classification;
    }

    private static QueryCondition RuleQuery(string pattern, MailSource source)
    {
        return BooleanQuery.MatchAll(
            new FieldQuery<string>("pattern", pattern),
            new FieldQuery<long>("source", (long)source));
    }

    /// <summary>
    /// A null address, or one without an address string, gives null, and every caller then does
    /// nothing.
    /// </summary>
    private static string? Pattern(MailAddress address) => address?.Address?.ToLowerInvariant();

    private IClassificationRuleRepositoryItem? FindRule(MailAddress address, MailSource source)
    {
        var pattern = Pattern(address);
        // Only the first match is needed, since ClassifyAs keeps one rule per pattern and source.
        return pattern == null ? null : Find(RuleQuery(pattern, source), null, 1).FirstOrDefault();
    }

    /// <summary>
    /// One rule per address and direction: an existing rule takes the new classification, else a
    /// rule is added.
    /// </summary>
    private void ClassifyAs(MailAddress address, MailSource source, MailClassification classification)
    {
        var pattern = Pattern(address);
        if (pattern == null)
            return;

        var rule = Find(RuleQuery(pattern, source), null, 1).FirstOrDefault();
        if (rule != null)
        {
            // An unchanged classification writes nothing.
            if (rule.Classification != classification)
            {
                rule.Classification = classification;
                // Only the classification is named, matching the one property Update supports.
                Modify(null, new[] { rule }, new[] { "classification" });
            }
        }
        else
        {
            Add(null, new IClassificationRuleRepositoryItem[] { new ClassificationRuleRepositoryItem(pattern, classification, source) });
        }
    }

    private void RemoveRule(MailAddress address, MailSource source)
    {
        var pattern = Pattern(address);
        if (pattern == null)
            return;

        // Every match is removed, not just the first, so any duplicate rules go as well.
        var rules = Find(RuleQuery(pattern, source)).ToList();
        if (rules.Count != 0)
            Remove(null, rules);
    }

    /// <inheritdoc/>
    protected override IClassificationRuleRepositoryItem Store(IClassificationRuleRepositoryItem item)
    {
        // The row is inserted with a fresh key from GetPrimaryKey, and the returned item carries
        // the id read back from the insert.
        return new ClassificationRuleRepositoryItem(AddRule(GetPrimaryKey(), item.Pattern, item.Classification, item.Source), item);
    }

    /// <inheritdoc/>
    protected override void Update(IEnumerable<IClassificationRuleRepositoryItem> items, IEnumerable<string> propertyNames)
    {
        // Pattern and source identify a rule; only its classification changes.
        foreach (var item in items)
        {
            // Modify already holds the connection's transaction (SQLite has no nested one).
            IDbTransaction? transaction = null;
            // Any property other than classification throws NotSupportedException, which keeps
            // pattern and source fixed.
            foreach (var propertyName in propertyNames)
            {
                switch (propertyName)
                {
                    case "classification":
                        UpdateRuleClassification(transaction, item.Oid, item.Classification);
                        break;
                    default:
                        throw new NotSupportedException();
                }
            }
        }
    }

    /// <inheritdoc/>
    public sealed override void FindByOids(IList<ulong> oids, IClassificationRuleRepositoryItem[] items)
    {
        ThrowIfDisposed();
        var length = oids.Count;
        // More ids than placeholders, or an array too short to receive them, throws
        // NotSupportedException before any work.
        if (length > OidsPerQuery || items.Length < length)
        {
            throw new NotSupportedException();
        }

        var cacheMiss = false;
        lock (objectCache)
        {
            for (var index = 0; index < length; ++index)
            {
                // The first pass fills slots from the cache; a single miss is enough to go to the
                // database.
                cacheMiss |= !objectCache.TryGetValue(oids[index], out items[index]);
            }
        }

        if (!cacheMiss)
            return;

        // After the read lock is taken, disposal is checked again, and the cache is checked again
        // below, because another thread may have loaded the same rules meanwhile.
        using var readLock = databaseLock.ReadLock();
        ThrowIfDisposed();
        lock (objectCache)
        {
            if (loadOidsCommand is null)
            {
                loadOidsCommand = databaseConnection.CreateCommand();
                loadOidsCommand.CommandText =
                    "SELECT \"id\", \"pattern\", \"classification\", \"source\" FROM " + indexTable +
                    " WHERE id in (" + string.Join(", ", Enumerable.Range(1, OidsPerQuery).Select(index => "@id" + index)) + ")";
                for (var index = 1; index <= OidsPerQuery; index++)
                {
                    loadOidsCommand.AddParameter("@id" + index, 0);
                }
            }

            // Missing ids are bound to placeholders in order. Example: for oids [5, 9, 12] with 9
            // cached, @id1 = 5 and @id2 = 12, and oidsToIndex becomes {5: 0, 12: 2}.
            oidsToIndex.Clear();
            var requestIndex = 0;
            for (var index = 0; index < length; index++)
            {
                if (items[index] is null)
                {
                    objectCache.TryGetValue(oids[index], out items[index]);
                    if (items[index] is null)
                    {
                        ((SqliteParameter)loadOidsCommand.Parameters[requestIndex++]).Value = oids[index];
                        oidsToIndex[oids[index]] = index;
                    }
                }
            }

            // Every rule was found in the cache on the second look, so no query runs.
            if (requestIndex == 0)
                return;

            // Unused placeholders get -1, so ids bound by an earlier call do not come back.
            for (var parameterIndex = requestIndex; parameterIndex < OidsPerQuery; ++parameterIndex)
            {
                ((SqliteParameter)loadOidsCommand.Parameters[parameterIndex]).Value = -1;
            }
            // Runs outside any transaction.
            loadOidsCommand.Transaction = default;
            using var reader = loadOidsCommand.ExecuteReader();
            while (reader.Read())
            {
                // Columns are read as id, pattern, classification, source; an id with no row
                // leaves its slot null.
                var item = new ClassificationRuleRepositoryItem((ulong)reader.GetInt64(0), reader.GetString(1), (MailClassification)reader.GetInt64(2), (MailSource)reader.GetInt32(3));
                items[oidsToIndex[item.Oid]] = item;
                // Loaded rules go into the cache, so later lookups of these ids skip the database.
                objectCache[item.Oid] = item;
            }
        }
    }

    [ExecuteDbCommand(AddRuleSql)]
    private ulong AddRule(ulong id, string pattern, MailClassification classification, MailSource source)
    {
        // The cached command is shared, so binding values and executing must not interleave
        // between threads.
        lock (commandLock)
        {
            if (addRuleCommand is null)
            {
                addRuleCommand = databaseConnection.CreateCommand();
                addRuleCommand.CommandText = AddRuleSql;
                addRuleCommand.Parameters.Add(new SqliteParameter() { IsNullable = false, ParameterName = "@id", Value = id });
                addRuleCommand.Parameters.Add(new SqliteParameter() { IsNullable = false, ParameterName = "@pattern", Value = pattern });
                addRuleCommand.Parameters.Add(new SqliteParameter() { IsNullable = false, ParameterName = "@classification", Value = (long)classification });
                addRuleCommand.Parameters.Add(new SqliteParameter() { IsNullable = false, ParameterName = "@source", Value = (int)source });
                addRuleCommand.Transaction = default;
                addRuleCommand.Prepare();
            }
            else
            {
                // Later calls set the values by position in the order id, pattern, classification,
                // source, matching the order in which the parameters were added.
                addRuleCommand.Parameters[0].Value = id;
                addRuleCommand.Parameters[1].Value = pattern;
                addRuleCommand.Parameters[2].Value = (long)classification;
                addRuleCommand.Parameters[3].Value = (int)source;
            }

            // Reads the id row from the trailing SELECT; having no row is reported as
            // InvalidOperationException.
            using var reader = addRuleCommand.ExecuteReader();
            if (reader.Read())
            {
                return (ulong)reader.GetInt64(0);
            }
            throw new InvalidOperationException("Method AddRule failed to return result");
        }
    }

    [ExecuteDbCommand(UpdateRuleClassificationSql)]
    private void UpdateRuleClassification(IDbTransaction transaction, ulong id, MailClassification classification)
    {
        lock (commandLock)
        {
            if (updateRuleClassificationCommand is null)
            {
                updateRuleClassificationCommand = databaseConnection.CreateCommand();
                updateRuleClassificationCommand.CommandText = UpdateRuleClassificationSql;
                updateRuleClassificationCommand.Transaction = (SqliteTransaction?)transaction;
                updateRuleClassificationCommand.Parameters.Add(new SqliteParameter() { IsNullable = false, ParameterName = "@id", Value = id });
                updateRuleClassificationCommand.Parameters.Add(new SqliteParameter() { IsNullable = false, ParameterName = "@classification", Value = (long)classification });
                updateRuleClassificationCommand.Prepare();
            }
            else
            {
                // The transaction is assigned on every call because the cached command may still
                // hold one from an earlier call.
                updateRuleClassificationCommand.Transaction = (SqliteTransaction?)transaction;
                updateRuleClassificationCommand.Parameters[0].Value = id;
                updateRuleClassificationCommand.Parameters[1].Value = (long)classification;
            }
            updateRuleClassificationCommand.ExecuteNonQuery();
        }
    }

    protected override void OnDisposingGeneratedCode()
    {
        base.OnDisposingGeneratedCode();
        // The cached commands are released after the base disposal; commands never created are
        // skipped.
        loadOidsCommand?.Dispose();
        addRuleCommand?.Dispose();
        updateRuleClassificationCommand?.Dispose();
    }
}
