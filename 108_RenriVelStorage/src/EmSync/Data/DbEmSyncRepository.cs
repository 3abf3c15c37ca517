// The sync account's local store (pending operations and account decisions), which the first commit names but
// does not hold: two tables in the sync database of the account's data store, written for the calls the sync
// account makes. Values go in as parameters.
using System.Data;
using System.Globalization;
using System.IO;
using Microsoft.Data.Sqlite;
using RenriVel.Storage.Data;
using RenriVel.Sync;
using RenriVel.Sync.Client.Generated.Models;

namespace RenriVel.Storage.EmSync.Data;

/// <summary>
/// Keeps the changes waiting to be pushed, in queue order (oid), and the account decisions that wait for the
/// user. A pending operation is kept once per entity (id and type).
/// </summary>
public sealed class DbEmSyncRepository : IDisposable
{
    /// <summary>
    /// The file lives in dbLocation, and a null location counts as empty, so the path is just the
    /// file name: a null location and an empty one give the same path.
    /// </summary>
    private const string DatabaseFileName = "emsync.dat";
    private readonly SqliteConnection connection;
    /// <summary>
    /// Every public method takes this lock before it touches the one shared connection. The private
    /// helpers (FindRow, Insert, DeleteRow, ReadDecisions, CreateCommand) take no lock and rely on
    /// their caller holding it.
    /// </summary>
    private readonly object syncRoot = new();

    public DbEmSyncRepository(DataStore dataStore, string dbLocation)
    {
        connection = dataStore.GetConnection(Path.Combine(dbLocation ?? string.Empty, DatabaseFileName), true);
        // One command text creates both tables and the index, and it is safe to run on every
        // start. oid grows with each insert, which makes it the queue order. The index on (id,
        // entityType) is not unique, so one entity can have several rows; it serves the lookups by
        // entity. requestId is the primary key, so a request has at most one decision row.
        Execute("CREATE TABLE IF NOT EXISTS \"operations\" (\"oid\" INTEGER PRIMARY KEY AUTOINCREMENT, \"id\" TEXT NOT NULL, " +
                "\"entityType\" INTEGER NOT NULL, \"operation\" INTEGER NOT NULL, \"version\" INTEGER NOT NULL, \"value\" TEXT);" +
                "CREATE INDEX IF NOT EXISTS \"operations_entity\" ON \"operations\" (\"id\", \"entityType\");" +
                "CREATE TABLE IF NOT EXISTS \"accountDecisions\" (\"requestId\" TEXT PRIMARY KEY NOT NULL, \"kind\" INTEGER NOT NULL, " +
                "\"state\" INTEGER NOT NULL, \"accountId\" TEXT NOT NULL, \"accountName\" TEXT NOT NULL, \"protocolName\" TEXT NOT NULL, " +
                "\"version\" INTEGER NOT NULL, \"revision\" INTEGER NOT NULL, \"payloadXml\" TEXT, \"createdUtc\" INTEGER NOT NULL, " +
                "\"updatedUtc\" INTEGER NOT NULL, \"existingConfigurationUid\" TEXT, \"failureDetail\" TEXT);");
    }

    #region Pending operations

    /// <summary>All pending operations, oldest first.</summary>
    public IReadOnlyList<IEmSyncOperationItem> Find()
    {
        lock (syncRoot)
        {
            // Returns a snapshot. Rows queued or removed after this read are not reflected in the
            // list.
            using var command = CreateCommand("SELECT \"oid\", \"id\", \"value\", \"version\", \"operation\", \"entityType\" FROM \"operations\" ORDER BY \"oid\";");
            using var reader = command.ExecuteReader();
            var result = new List<IEmSyncOperationItem>();
            while (reader.Read())
            {
                // oid is stored as a signed 64-bit integer and cast back to ulong. A NULL value
                // becomes an empty string here, not null.
                result.Add(new EmSyncOperation(
                    (ulong)reader.GetInt64(0),
                    Guid.Parse(reader.GetString(1)),
                    reader.IsDBNull(2) ? string.Empty : reader.GetString(2),
                    reader.GetInt64(3),
                    (Operation)reader.GetInt32(4),
                    (EntityType)reader.GetInt32(5)));
            }
            return result;
        }
    }

    /// <summary>
    /// Queues a change. An entity that already waits keeps its place in the queue and takes the new change:
    /// the newest value, the larger version, and a create stays a create until it is deleted, which drops it.
    /// </summary>
    public void EnqueueOperation(IEmSyncOperationItem operation)
    {
        lock (syncRoot)
        {
            using var transaction = connection.BeginTransaction();
            // The lookup, the decision and the write share one transaction, so no other call on
            // this connection can slip between them. If anything throws before Commit, disposing
            // the transaction undoes its work.
            var existing = FindRow(operation.Id, operation.EntityType, transaction);
            if (existing is null)
            {
                Insert(operation, transaction);
            }
            else if (existing.Value.Operation == Operation.Create && operation.Operation == Operation.Delete)
            {
                // An entity created and then deleted before any push needs no server work. Its row
                // is dropped, and the delete is never queued.
                DeleteRow(existing.Value.Oid, transaction);
            }
            else
            {
                // Only Create followed by Update keeps Create. Every other pair takes the new
                // operation: Update then Delete gives Delete, and Delete then Create gives Create.
                // The row keeps its oid, so the entity keeps its place in the queue.
                var merged = existing.Value.Operation == Operation.Create && operation.Operation == Operation.Update
                    ? Operation.Create
                    : operation.Operation;
                using var command = CreateCommand("UPDATE \"operations\" SET \"value\"=@value, \"version\"=@version, \"operation\"=@operation WHERE \"oid\"=@oid;", transaction);
                command.Parameters.AddWithValue("@value", (object?)operation.Value ?? DBNull.Value);
                // The version never goes down. For example, a stored 5 and an incoming 3 keep 5,
                // while an incoming 7 stores 7.
                command.Parameters.AddWithValue("@version", Math.Max(existing.Value.Version, operation.Version));
                command.Parameters.AddWithValue("@operation", (int)merged);
                command.Parameters.AddWithValue("@oid", (long)existing.Value.Oid);
                command.ExecuteNonQuery();
            }
            // If this line is not reached because something threw, the transaction is rolled back
            // when it is disposed.
            transaction.Commit();
        }
    }

    /// <summary>
    /// Replaces whatever waits for the entity with this change, queued as a new row, so a push that is under
    /// way for the old row does not settle the new one.
    /// </summary>
    public void ReplaceOperation(IEmSyncOperationItem operation)
    {
        lock (syncRoot)
        {
            using var transaction = connection.BeginTransaction();
            // Deletes every row of the entity, not only the oldest one that FindRow would pick.
            using (var command = CreateCommand("DELETE FROM \"operations\" WHERE \"id\"=@id AND \"entityType\"=@entityType;", transaction))
            {
                command.Parameters.AddWithValue("@id", operation.Id.ToString());
                command.Parameters.AddWithValue("@entityType", (int)operation.EntityType);
                command.ExecuteNonQuery();
            }
            // The new row gets a fresh oid, larger than any before it, so the entity moves to the
            // end of the queue. A later Remove for the old oid then leaves this row alone.
            Insert(operation, transaction);
            transaction.Commit();
        }
    }

    /// <summary>Sets the version and operation of one queued row after the server reported its state.</summary>
    public void UpdatePendingOperationForServerState(ulong oid, long version, Operation operation)
    {
        lock (syncRoot)
        {
            // Runs outside any transaction. If the oid no longer exists, for example after a
            // Remove or ReplaceOperation, nothing is updated and no error is raised.
            using var command = CreateCommand("UPDATE \"operations\" SET \"version\"=@version, \"operation\"=@operation WHERE \"oid\"=@oid;");
            command.Parameters.AddWithValue("@version", version);
            command.Parameters.AddWithValue("@operation", (int)operation);
            command.Parameters.AddWithValue("@oid", (long)oid);
            command.ExecuteNonQuery();
        }
    }

    /// <summary>Removes the given rows (by oid).</summary>
    public void Remove(object senderContext, IEnumerable<IEmSyncOperationItem> operations)
    {
        lock (syncRoot)
        {
            using var transaction = connection.BeginTransaction();
            // Rows are matched by oid alone. An operation whose row was already deleted or
            // replaced deletes nothing.
            foreach (var operation in operations)
                DeleteRow(operation.Oid, transaction);
            transaction.Commit();
        }
    }

    /// <summary>
    /// Writes re-encrypted payloads of operations (matched by entity) and of decisions (matched by request) in
    /// one transaction, so either all or none are replaced.
    /// </summary>
    public void BulkReplaceEncryptedPayloads(IEnumerable<IEmSyncOperationItem> operations, IEnumerable<EmSyncPendingAccountDecisionRecord> decisions)
    {
        lock (syncRoot)
        {
            using var transaction = connection.BeginTransaction();
            foreach (var operation in operations)
            {
                // Matches by entity, so every row of the entity takes the value. An operation with
                // no row is skipped without notice.
                using var command = CreateCommand("UPDATE \"operations\" SET \"value\"=@value WHERE \"id\"=@id AND \"entityType\"=@entityType;", transaction);
                command.Parameters.AddWithValue("@value", (object?)operation.Value ?? DBNull.Value);
                command.Parameters.AddWithValue("@id", operation.Id.ToString());
                command.Parameters.AddWithValue("@entityType", (int)operation.EntityType);
                command.ExecuteNonQuery();
            }
            foreach (var decision in decisions)
            {
                // A decision with no stored row is skipped in the same way.
                using var command = CreateCommand("UPDATE \"accountDecisions\" SET \"payloadXml\"=@payloadXml WHERE \"requestId\"=@requestId;", transaction);
                command.Parameters.AddWithValue("@payloadXml", (object?)decision.PayloadXml ?? DBNull.Value);
                command.Parameters.AddWithValue("@requestId", decision.RequestId.ToString());
                command.ExecuteNonQuery();
            }
            // If anything throws before this line, none of the payload writes are kept.
            transaction.Commit();
        }
    }

    /// <summary>Drops every queued operation.</summary>
    public void ClearLocalSyncState()
    {
        lock (syncRoot)
            Execute("DELETE FROM \"operations\";");
    }

    private (ulong Oid, Operation Operation, long Version)? FindRow(Guid id, EntityType entityType, SqliteTransaction transaction)
    {
        // Picks the oldest row when an entity has several, which ReplaceOperation's delete-all
        // makes rare.
        using var command = CreateCommand("SELECT \"oid\", \"operation\", \"version\" FROM \"operations\" WHERE \"id\"=@id AND \"entityType\"=@entityType ORDER BY \"oid\" LIMIT 1;", transaction);
        command.Parameters.AddWithValue("@id", id.ToString());
        command.Parameters.AddWithValue("@entityType", (int)entityType);
        using var reader = command.ExecuteReader();
        // A nullable tuple: null means the entity has nothing waiting.
        return reader.Read() ? ((ulong)reader.GetInt64(0), (Operation)reader.GetInt32(1), reader.GetInt64(2)) : null;
    }

    private void Insert(IEmSyncOperationItem operation, SqliteTransaction transaction)
    {
        using var command = CreateCommand("INSERT INTO \"operations\" (\"id\", \"entityType\", \"operation\", \"version\", \"value\") VALUES (@id, @entityType, @operation, @version, @value);", transaction);
        command.Parameters.AddWithValue("@id", operation.Id.ToString());
        command.Parameters.AddWithValue("@entityType", (int)operation.EntityType);
        command.Parameters.AddWithValue("@operation", (int)operation.Operation);
        command.Parameters.AddWithValue("@version", operation.Version);
        command.Parameters.AddWithValue("@value", (object?)operation.Value ?? DBNull.Value);
        command.ExecuteNonQuery();
    }

    private void DeleteRow(ulong oid, SqliteTransaction transaction)
    {
        using var command = CreateCommand("DELETE FROM \"operations\" WHERE \"oid\"=@oid;", transaction);
        command.Parameters.AddWithValue("@oid", (long)oid);
        command.ExecuteNonQuery();
    }

    #endregion

    #region Account decisions

    /// <summary>
    /// The column order here must match the VALUES list in StorePendingAccountDecision and the
    /// ordinals 0 to 12 in ReadDecisions. Reordering one without the others would mix up fields.
    /// </summary>
    private const string DecisionColumns = "\"requestId\", \"kind\", \"state\", \"accountId\", \"accountName\", \"protocolName\", \"version\", \"revision\", \"payloadXml\", \"createdUtc\", \"updatedUtc\", \"existingConfigurationUid\", \"failureDetail\"";

    /// <summary>The decisions that still wait for the user, oldest first.</summary>
    public IReadOnlyList<EmSyncPendingAccountDecisionRecord> GetPendingAccountDecisions()
    {
        lock (syncRoot)
        {
            // The times are stored as tick counts, so numeric order is time order. Decisions in
            // any other state are left out.
            using var command = CreateCommand("SELECT " + DecisionColumns + " FROM \"accountDecisions\" WHERE \"state\"=@state ORDER BY \"createdUtc\";");
            command.Parameters.AddWithValue("@state", (int)EmSyncPendingAccountDecisionState.Pending);
            return ReadDecisions(command);
        }
    }

    /// <summary>
    /// Finds the decision whatever its state; null when no row has this request id.
    /// </summary>
    public EmSyncPendingAccountDecisionRecord? GetPendingAccountDecision(Guid requestId)
    {
        lock (syncRoot)
        {
            using var command = CreateCommand("SELECT " + DecisionColumns + " FROM \"accountDecisions\" WHERE \"requestId\"=@requestId;");
            command.Parameters.AddWithValue("@requestId", requestId.ToString());
            return ReadDecisions(command).FirstOrDefault();
        }
    }

    /// <summary>The account's decision that still waits for the user, if any (the newest).</summary>
    public EmSyncPendingAccountDecisionRecord? GetPendingAccountDecisionByAccountId(string accountId)
    {
        lock (syncRoot)
        {
            // The newest is chosen by updatedUtc, not createdUtc, so a recently claimed or updated
            // decision wins.
            using var command = CreateCommand("SELECT " + DecisionColumns + " FROM \"accountDecisions\" WHERE \"accountId\"=@accountId AND \"state\"=@state ORDER BY \"updatedUtc\" DESC LIMIT 1;");
            command.Parameters.AddWithValue("@accountId", accountId);
            command.Parameters.AddWithValue("@state", (int)EmSyncPendingAccountDecisionState.Pending);
            return ReadDecisions(command).FirstOrDefault();
        }
    }

    /// <summary>The account's newest decision, whatever its state.</summary>
    public EmSyncPendingAccountDecisionRecord? GetLatestAccountDecisionByAccountId(string accountId)
    {
        lock (syncRoot)
        {
            using var command = CreateCommand("SELECT " + DecisionColumns + " FROM \"accountDecisions\" WHERE \"accountId\"=@accountId ORDER BY \"updatedUtc\" DESC LIMIT 1;");
            command.Parameters.AddWithValue("@accountId", accountId);
            return ReadDecisions(command).FirstOrDefault();
        }
    }

    /// <summary>Stores a decision, replacing the one with the same request id.</summary>
    public void StorePendingAccountDecision(EmSyncPendingAccountDecisionRecord decision)
    {
        lock (syncRoot)
        {
            // An existing row with the same request id is replaced whole, revision included. This
            // write does no revision check, unlike the Try methods.
            using var command = CreateCommand("INSERT OR REPLACE INTO \"accountDecisions\" (" + DecisionColumns + ") VALUES (@requestId, @kind, @state, @accountId, @accountName, @protocolName, @version, @revision, @payloadXml, @createdUtc, @updatedUtc, @existingConfigurationUid, @failureDetail);");
            AddDecisionParameters(command, decision);
            command.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// Claims a pending decision: its revision goes up by one, but only while it still has the expected
    /// revision, so of two claimants only one succeeds.
    /// </summary>
    public bool TryClaimPendingAccountDecision(Guid requestId, long expectedRevision)
    {
        lock (syncRoot)
        {
            // An optimistic check. Suppose the stored revision is 4: the first claimant passing 4
            // moves it to 5 and gets true, and a second claimant also passing 4 then matches no
            // row and gets false. The row must also still be Pending.
            using var command = CreateCommand("UPDATE \"accountDecisions\" SET \"revision\"=\"revision\"+1, \"updatedUtc\"=@updatedUtc WHERE \"requestId\"=@requestId AND \"revision\"=@expectedRevision AND \"state\"=@state;");
            command.Parameters.AddWithValue("@updatedUtc", DateTime.UtcNow.Ticks);
            command.Parameters.AddWithValue("@requestId", requestId.ToString());
            command.Parameters.AddWithValue("@expectedRevision", expectedRevision);
            command.Parameters.AddWithValue("@state", (int)EmSyncPendingAccountDecisionState.Pending);
            // requestId is the primary key, so at most one row can change. A result of 1 means the
            // claim took effect.
            return command.ExecuteNonQuery() == 1;
        }
    }

    /// <summary>Writes the decision only while the stored one still has the expected revision and state.</summary>
    public bool TryUpdatePendingAccountDecision(EmSyncPendingAccountDecisionRecord decision, long expectedRevision, EmSyncPendingAccountDecisionState expectedState)
    {
        lock (syncRoot)
        {
            using var command = CreateCommand("UPDATE \"accountDecisions\" SET \"kind\"=@kind, \"state\"=@state, \"accountId\"=@accountId, \"accountName\"=@accountName, " +
                "\"protocolName\"=@protocolName, \"version\"=@version, \"revision\"=@revision, \"payloadXml\"=@payloadXml, \"createdUtc\"=@createdUtc, " +
                "\"updatedUtc\"=@updatedUtc, \"existingConfigurationUid\"=@existingConfigurationUid, \"failureDetail\"=@failureDetail " +
                "WHERE \"requestId\"=@requestId AND \"revision\"=@expectedRevision AND \"state\"=@expectedState;");
            // @revision and @state come from the decision itself, so the caller sets the new
            // revision and state. @expectedRevision and @expectedState are what the stored row
            // must still hold.
            AddDecisionParameters(command, decision);
            command.Parameters.AddWithValue("@expectedRevision", expectedRevision);
            command.Parameters.AddWithValue("@expectedState", (int)expectedState);
            return command.ExecuteNonQuery() == 1;
        }
    }

    /// <summary>Deletes the decision only while it still has the expected revision and state.</summary>
    public bool TryDeletePendingAccountDecision(Guid requestId, long expectedRevision, EmSyncPendingAccountDecisionState expectedState)
    {
        lock (syncRoot)
        {
            // Returns false if another call has since changed the revision or state, and then the
            // row stays.
            using var command = CreateCommand("DELETE FROM \"accountDecisions\" WHERE \"requestId\"=@requestId AND \"revision\"=@expectedRevision AND \"state\"=@expectedState;");
            command.Parameters.AddWithValue("@requestId", requestId.ToString());
            command.Parameters.AddWithValue("@expectedRevision", expectedRevision);
            command.Parameters.AddWithValue("@expectedState", (int)expectedState);
            // Exactly one row deleted means the decision was removed.
            return command.ExecuteNonQuery() == 1;
        }
    }

    public void ClearAccountDecisions()
    {
        // Deletes decisions in every state, not only pending ones. Queued operations are
        // untouched.
        lock (syncRoot)
            Execute("DELETE FROM \"accountDecisions\";");
    }

    private static void AddDecisionParameters(SqliteCommand command, EmSyncPendingAccountDecisionRecord decision)
    {
        command.Parameters.AddWithValue("@requestId", decision.RequestId.ToString());
        command.Parameters.AddWithValue("@kind", (int)decision.Kind);
        command.Parameters.AddWithValue("@state", (int)decision.State);
        command.Parameters.AddWithValue("@accountId", decision.AccountId);
        command.Parameters.AddWithValue("@accountName", decision.AccountName);
        command.Parameters.AddWithValue("@protocolName", decision.ProtocolName);
        command.Parameters.AddWithValue("@version", decision.Version);
        command.Parameters.AddWithValue("@revision", decision.Revision);
        command.Parameters.AddWithValue("@payloadXml", (object?)decision.PayloadXml ?? DBNull.Value);
        // Times are stored as UTC ticks. A DateTime of Unspecified kind is treated as local by
        // ToUniversalTime and shifted. ReadDecisions gives the ticks back as DateTimeKind.Utc.
        command.Parameters.AddWithValue("@createdUtc", decision.CreatedUtc.ToUniversalTime().Ticks);
        command.Parameters.AddWithValue("@updatedUtc", decision.UpdatedUtc.ToUniversalTime().Ticks);
        command.Parameters.AddWithValue("@existingConfigurationUid", (object?)decision.ExistingConfigurationUid ?? DBNull.Value);
        command.Parameters.AddWithValue("@failureDetail", (object?)decision.FailureDetail ?? DBNull.Value);
    }

    /// <summary>
    /// Reads every row the command returns into a list, and the reader is disposed before the list
    /// is returned. The caller must hold the lock and dispose the command.
    /// </summary>
    private static List<EmSyncPendingAccountDecisionRecord> ReadDecisions(SqliteCommand command)
    {
        using var reader = command.ExecuteReader();
        var result = new List<EmSyncPendingAccountDecisionRecord>();
        while (reader.Read())
        {
            // Each ordinal follows the order of DecisionColumns. Columns 8, 11 and 12 may be NULL
            // and are read as null; the other columns are NOT NULL in the schema.
            result.Add(new EmSyncPendingAccountDecisionRecord
            {
                RequestId = Guid.Parse(reader.GetString(0)),
                Kind = (EmSyncPendingAccountDecisionKind)reader.GetInt32(1),
                State = (EmSyncPendingAccountDecisionState)reader.GetInt32(2),
                AccountId = reader.GetString(3),
                AccountName = reader.GetString(4),
                ProtocolName = reader.GetString(5),
                Version = reader.GetInt64(6),
                Revision = reader.GetInt64(7),
                PayloadXml = reader.IsDBNull(8) ? null : reader.GetString(8),
                CreatedUtc = new DateTime(reader.GetInt64(9), DateTimeKind.Utc),
                UpdatedUtc = new DateTime(reader.GetInt64(10), DateTimeKind.Utc),
                ExistingConfigurationUid = reader.IsDBNull(11) ? null : reader.GetString(11),
                FailureDetail = reader.IsDBNull(12) ? null : reader.GetString(12),
            });
        }
        return result;
    }

    #endregion

    /// <summary>
    /// Microsoft.Data.Sqlite requires a command to carry the open transaction explicitly, so
    /// helpers that run inside one pass it on. The caller owns the returned command and must
    /// dispose it.
    /// </summary>
    private SqliteCommand CreateCommand(string commandText, SqliteTransaction? transaction = null)
    {
        var command = connection.CreateCommand();
        command.CommandText = commandText;
        command.Transaction = transaction;
        return command;
    }

    /// <summary>
    /// ExecuteNonQuery runs every statement in the text, which is how the constructor creates both
    /// tables and the index in one call. No transaction is attached.
    /// </summary>
    private void Execute(string commandText)
    {
        using var command = CreateCommand(commandText);
        command.ExecuteNonQuery();
    }

    public void Dispose()
    {
        // Taking the lock lets a call already running on the connection finish before it is
        // closed.
        lock (syncRoot)
            connection.Dispose();
    }
}
