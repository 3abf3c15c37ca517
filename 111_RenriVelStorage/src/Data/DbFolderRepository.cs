/*
 * Stores folder records in a SQLite Folders table and their free-form name/value attributes in
 * FolderAttributes, as a DbRepository of IFolder. Each SQL statement belongs to one private method
 * that builds, prepares and caches a SqliteCommand on first use, behind a Lock of its own; later
 * calls only overwrite parameter values and execute. Store inserts a row and its attributes and
 * returns a new item carrying the oid and the path that SQL computed from the parent row. Update
 * routes each changed property name to one of those methods, and for name, parent and delimiter
 * changes it rewrites the stored paths of the folder and its descendants, then corrects matching
 * in-memory objects. FindByOids serves at most 20 oids, first from objectCache and then from a
 * single query, and OnDisposingGeneratedCode releases the cached commands.
 */
using RenriVel.Collections;
using RenriVel.Storage.Query;
using Microsoft.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;

namespace RenriVel.Storage.Data
{
    /// <summary>
    /// A stored path is the parent's path, then the parent's delimiter, then the folder's name. So
    /// a folder named Work under Inbox, whose delimiter is '/', has path Inbox/Work. Add,
    /// ModifyName, ModifyParentFolderId and ModifyDelimiter each keep that rule in SQL when a row
    /// is inserted or when a name, parent or delimiter changes.
    /// </summary>
    public class DbFolderRepository : DbRepository<IFolder>
    {
        /// <summary>
        /// The capacity of 20 matches the limit FindByOids puts on one call. The map is cleared and
        /// refilled under the objectCache lock on every load of misses, so calls never see each
        /// other's entries.
        /// </summary>
        private readonly Dictionary<ulong, int> oidsToIndex = new(20); // Maps the oids being loaded to their index in the result array
        /// <summary>
        /// Created on the first cache miss in FindByOids and reused after that. It always carries
        /// exactly 20 id parameters, and the slots a call does not need are padded.
        /// </summary>
        private SqliteCommand? loadOidsCommand;

        /// <summary>
        /// Prepared command for LoadProperties, created on its first call and reused. Every command
        /// field below follows the same create-once pattern and is freed in
        /// OnDisposingGeneratedCode.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand? __LoadPropertiesCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand? __AddCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand? __AddPropertyCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand? __ClearPropertiesCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand? __ModifyFlagsCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand? __ModifyUniqueIdCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand? __ModifyVersionIdCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand? __ModifyContentVersionIdCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand? __ModifySyncFlagsCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand? __ModifySyncFolderCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand? __ModifyDisplayNameCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand? __ModifyColorCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand? __ModifyNameCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand? __ModifyParentFolderIdCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand? __ModifyDelimiterCommand0;

        /// <summary>
        /// Each lock serialises use of one cached command, because a call writes its arguments into
        /// the shared Parameters collection and then executes. Without the lock, two threads could
        /// interleave and run with each other's values. This particular lock stays held after
        /// LoadProperties returns, until the reader it handed out is disposed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __LoadPropertiesCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __AddCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __AddPropertyCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __ClearPropertiesCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __ModifyFlagsCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __ModifyUniqueIdCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __ModifyVersionIdCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __ModifyContentVersionIdCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __ModifySyncFlagsCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __ModifySyncFolderCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __ModifyDisplayNameCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __ModifyColorCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __ModifyNameCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __ModifyParentFolderIdCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __ModifyDelimiterCommand0Lock = new Lock();

        // query: "SELECT * FROM FolderAttributes WHERE parentId=@parentId"
        // rowType: string+object
        [ExecuteDbCommand("SELECT * FROM FolderAttributes WHERE parentId=@parentId")]
        private ITypedDataReader<(string name, object? value)> LoadProperties(ulong parentId)
        {
            // Entered without a using scope because the lock must outlive this method. On success
            // it passes to the returned wrapper, which exits it in Dispose.
            __LoadPropertiesCommand0Lock.Enter();
            try
            {
                // Reuse path: only the value changes, and the prepared statement stays as it is.
                if (__LoadPropertiesCommand0 != null)
                {
                    __LoadPropertiesCommand0.Parameters[0].Value = parentId;
                }
                else
                {
                    SqliteCommand command = databaseConnection.CreateCommand();
                    // The SQL names its two columns instead of using *, so column 0 is name and
                    // column 1 is value, which is how LoadPropertiesTypedReader0 reads them.
                    command.CommandText = "SELECT \"name\", \"value\" FROM FolderAttributes WHERE parentId=@parentId";
                    command.Parameters.Add(new SqliteParameter("@parentId", parentId) { IsNullable = false });
                    // Transaction is cleared and the command is prepared once. Every command below
                    // repeats these two steps, so each SQL text is compiled a single time with no
                    // transaction object attached, and every later call just sets values and
                    // executes.
                    command.Transaction = null;
                    command.Prepare();
                    __LoadPropertiesCommand0 = command;
                }
                // ExecuteReader runs while the lock is held, and the reader and the lock go to the
                // wrapper together. Any later LoadProperties call blocks on Enter until that
                // wrapper is disposed.
                return new LoadPropertiesTypedReader0(__LoadPropertiesCommand0.ExecuteReader(), __LoadPropertiesCommand0Lock);
            }
            catch
            {
                // The lock is released here only on failure, for example when CreateCommand,
                // Prepare or ExecuteReader throws. Rethrowing keeps the original exception.
                __LoadPropertiesCommand0Lock.Exit();
                throw;
            }
        }

        // query: "INSERT INTO Folders (\"id\", \"name\", \"parentFolderId\", \"delimiter\", \"folderFlags\", \"uniqueId\", \"versionId\", \"syncFlags\", \"syncFolder\", \"contentVersionId\", \"displayName\", \"color\", \"path\") SELECT @id, @name, @parentFolderId, @delimiter, @folderFlags, @uniqueId, @versionId, @syncFlags, @syncFolder, @contentVersionId, @displayName, @color, COALESCE((SELECT \"path\" || \"delimiter\" FROM Folders WHERE \"id\"=@parentFolderId) || @name, ''); SELECT last_insert_rowid() AS \"oid\", \"path\" FROM Folders WHERE \"id\"=(SELECT last_insert_rowid()) "
        // rowType: ulong+string
        [ExecuteDbCommand("INSERT INTO Folders (\"id\", \"name\", \"parentFolderId\", \"delimiter\", \"folderFlags\", \"uniqueId\", \"versionId\", \"syncFlags\", \"syncFolder\", \"contentVersionId\", \"displayName\", \"color\", \"path\") SELECT @id, @name, @parentFolderId, @delimiter, @folderFlags, @uniqueId, @versionId, @syncFlags, @syncFolder, @contentVersionId, @displayName, @color, COALESCE((SELECT \"path\" || \"delimiter\" FROM Folders WHERE \"id\"=@parentFolderId) || @name, ''); SELECT last_insert_rowid() AS \"oid\", \"path\" FROM Folders WHERE \"id\"=(SELECT last_insert_rowid())")]
        private (ulong oid, string path) Add(ulong id, string name, ulong parentFolderId, string delimiter, FolderFlags folderFlags, UniqueId? uniqueId, VersionId? versionId, ulong syncFlags, ulong syncFolder, object? contentVersionId, string? displayName, int? color)
        {
            // EnterScope releases the lock when the using block ends, including when the insert
            // throws.
            using (__AddCommand0Lock.EnterScope())
            {
                if (__AddCommand0 != null)
                {
                    // Parameter indexes follow the order of the Add calls in the else branch, so
                    // the twelve positions here must stay in that same order.
                    __AddCommand0.Parameters[0].Value = id;
                    __AddCommand0.Parameters[1].Value = name;
                    __AddCommand0.Parameters[2].Value = parentFolderId;
                    __AddCommand0.Parameters[3].Value = delimiter;
                    // Flags are stored as their int value; FindByOids casts the int column back to
                    // FolderFlags.
                    __AddCommand0.Parameters[4].Value = (int)folderFlags;
                    // An absent id is written as DBNull.Value so the column gets SQL NULL;
                    // otherwise the wrapper's Value is bound.
                    __AddCommand0.Parameters[5].Value = (object?)uniqueId?.Value ?? DBNull.Value;
                    __AddCommand0.Parameters[6].Value = (object?)versionId?.Value ?? DBNull.Value;
                    __AddCommand0.Parameters[7].Value = syncFlags;
                    __AddCommand0.Parameters[8].Value = syncFolder;
                    __AddCommand0.Parameters[9].Value = contentVersionId ?? DBNull.Value;
                    __AddCommand0.Parameters[10].Value = (object?)displayName ?? DBNull.Value;
                    __AddCommand0.Parameters[11].Value = (object?)color ?? DBNull.Value;
                }
                else
                {
                    SqliteCommand command = databaseConnection.CreateCommand();
                    // One command holds two statements. The INSERT builds path from the parent
                    // row: the parent's path, the parent's delimiter, then the new name, so parent
                    // Inbox with '/' and name Work gives Inbox/Work. If no row has id
                    // @parentFolderId, the subquery is NULL, the whole concatenation is NULL, and
                    // COALESCE stores ''. The SELECT then reads back last_insert_rowid() and the
                    // stored path as a single row.
                    command.CommandText = "INSERT INTO Folders (\"id\", \"name\", \"parentFolderId\", \"delimiter\", \"folderFlags\", \"uniqueId\", \"versionId\", \"syncFlags\", \"syncFolder\", \"contentVersionId\", \"displayName\", \"color\", \"path\") SELECT @id, @name, @parentFolderId, @delimiter, @folderFlags, @uniqueId, @versionId, @syncFlags, @syncFolder, @contentVersionId, @displayName, @color, COALESCE((SELECT \"path\" || \"delimiter\" FROM Folders WHERE \"id\"=@parentFolderId) || @name, ''); SELECT last_insert_rowid() AS \"oid\", \"path\" FROM Folders WHERE \"id\"=(SELECT last_insert_rowid())";
                    command.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@name", name) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@parentFolderId", parentFolderId) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@delimiter", delimiter) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@folderFlags", (int)folderFlags) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@uniqueId", (object?)uniqueId?.Value ?? DBNull.Value) { IsNullable = true });
                    command.Parameters.Add(new SqliteParameter("@versionId", (object?)versionId?.Value ?? DBNull.Value) { IsNullable = true });
                    command.Parameters.Add(new SqliteParameter("@syncFlags", syncFlags) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@syncFolder", syncFolder) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@contentVersionId", contentVersionId ?? DBNull.Value) { IsNullable = true });
                    command.Parameters.Add(new SqliteParameter("@displayName", (object?)displayName ?? DBNull.Value) { IsNullable = true });
                    command.Parameters.Add(new SqliteParameter("@color", (object?)color ?? DBNull.Value) { IsNullable = true });
                    command.Transaction = null;
                    command.Prepare();
                    __AddCommand0 = command;
                }
                // The reader's row comes from the SELECT. Its first column is the rowid as a
                // signed 64-bit value, cast unchecked to ulong.
                using (SqliteDataReader reader = __AddCommand0.ExecuteReader())
                {
                    if (reader.Read())
                        return (unchecked((ulong)reader.GetInt64(0)), reader.GetString(1));
                    // Reached only when the SELECT returns no row.
                    throw new InvalidOperationException("Method Add failed to return result");
                }
            }
        }

        // query: "INSERT INTO FolderAttributes (\"parentId\", \"name\", \"value\") VALUES (@parentId, @name, @value)"
        [ExecuteDbCommand("INSERT INTO FolderAttributes (\"parentId\", \"name\", \"value\") VALUES (@parentId, @name, @value)")]
        private void AddProperty(ulong parentId, string name, object? value)
        {
            // One INSERT per attribute, so Store and Update run this once for each name/value
            // pair.
            using (__AddPropertyCommand0Lock.EnterScope())
            {
                if (__AddPropertyCommand0 != null)
                {
                    __AddPropertyCommand0.Parameters[0].Value = parentId;
                    __AddPropertyCommand0.Parameters[1].Value = name;
                    // A null attribute value becomes SQL NULL, which TryRead turns back into null
                    // on load.
                    __AddPropertyCommand0.Parameters[2].Value = value ?? DBNull.Value;
                }
                else
                {
                    SqliteCommand command = databaseConnection.CreateCommand();
                    command.CommandText = "INSERT INTO FolderAttributes (\"parentId\", \"name\", \"value\") VALUES (@parentId, @name, @value)";
                    command.Parameters.Add(new SqliteParameter("@parentId", parentId) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@name", name) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@value", value ?? DBNull.Value) { IsNullable = true });
                    command.Transaction = null;
                    command.Prepare();
                    __AddPropertyCommand0 = command;
                }
                __AddPropertyCommand0.ExecuteNonQuery();
            }
        }

        // query: "DELETE FROM FolderAttributes WHERE \"parentId\"=@parentId"
        [ExecuteDbCommand("DELETE FROM FolderAttributes WHERE \"parentId\"=@parentId")]
        private void ClearProperties(ulong parentId)
        {
            // Deletes every attribute row of one folder. Store and Update call it before re-adding
            // the item's full set, so after their loops the table mirrors the item's Properties.
            using (__ClearPropertiesCommand0Lock.EnterScope())
            {
                if (__ClearPropertiesCommand0 != null)
                {
                    __ClearPropertiesCommand0.Parameters[0].Value = parentId;
                }
                else
                {
                    SqliteCommand command = databaseConnection.CreateCommand();
                    command.CommandText = "DELETE FROM FolderAttributes WHERE \"parentId\"=@parentId";
                    command.Parameters.Add(new SqliteParameter("@parentId", parentId) { IsNullable = false });
                    command.Transaction = null;
                    command.Prepare();
                    __ClearPropertiesCommand0 = command;
                }
                __ClearPropertiesCommand0.ExecuteNonQuery();
            }
        }

        // query: "UPDATE Folders SET folderFlags=@flags WHERE id=@id;"
        [ExecuteDbCommand("UPDATE Folders SET folderFlags=@flags WHERE id=@id;")]
        private void ModifyFlags(ulong id, FolderFlags flags)
        {
            using (__ModifyFlagsCommand0Lock.EnterScope())
            {
                if (__ModifyFlagsCommand0 != null)
                {
                    // Index 0 is @id and index 1 is @flags. This matches the Add order below, not
                    // the order in which the names appear in the SQL.
                    __ModifyFlagsCommand0.Parameters[0].Value = id;
                    __ModifyFlagsCommand0.Parameters[1].Value = (int)flags;
                }
                else
                {
                    SqliteCommand command = databaseConnection.CreateCommand();
                    command.CommandText = "UPDATE Folders SET folderFlags=@flags WHERE id=@id;";
                    command.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@flags", (int)flags) { IsNullable = false });
                    command.Transaction = null;
                    command.Prepare();
                    __ModifyFlagsCommand0 = command;
                }
                __ModifyFlagsCommand0.ExecuteNonQuery();
            }
        }

        // query: "UPDATE Folders SET uniqueId=@uniqueId WHERE id=@id;"
        [ExecuteDbCommand("UPDATE Folders SET uniqueId=@uniqueId WHERE id=@id;")]
        private void ModifyUniqueId(ulong id, UniqueId? uniqueId)
        {
            using (__ModifyUniqueIdCommand0Lock.EnterScope())
            {
                if (__ModifyUniqueIdCommand0 != null)
                {
                    __ModifyUniqueIdCommand0.Parameters[0].Value = id;
                    // Passing null clears the column to SQL NULL.
                    __ModifyUniqueIdCommand0.Parameters[1].Value = (object?)uniqueId?.Value ?? DBNull.Value;
                }
                else
                {
                    SqliteCommand command = databaseConnection.CreateCommand();
                    command.CommandText = "UPDATE Folders SET uniqueId=@uniqueId WHERE id=@id;";
                    command.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@uniqueId", (object?)uniqueId?.Value ?? DBNull.Value) { IsNullable = true });
                    command.Transaction = null;
                    command.Prepare();
                    __ModifyUniqueIdCommand0 = command;
                }
                __ModifyUniqueIdCommand0.ExecuteNonQuery();
            }
        }

        // query: "UPDATE Folders SET versionId=@versionId WHERE id=@id;"
        [ExecuteDbCommand("UPDATE Folders SET versionId=@versionId WHERE id=@id;")]
        private void ModifyVersionId(ulong id, VersionId? versionId)
        {
            using (__ModifyVersionIdCommand0Lock.EnterScope())
            {
                if (__ModifyVersionIdCommand0 != null)
                {
                    __ModifyVersionIdCommand0.Parameters[0].Value = id;
                    // Passing null clears the column to SQL NULL.
                    __ModifyVersionIdCommand0.Parameters[1].Value = (object?)versionId?.Value ?? DBNull.Value;
                }
                else
                {
                    SqliteCommand command = databaseConnection.CreateCommand();
                    command.CommandText = "UPDATE Folders SET versionId=@versionId WHERE id=@id;";
                    command.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@versionId", (object?)versionId?.Value ?? DBNull.Value) { IsNullable = true });
                    command.Transaction = null;
                    command.Prepare();
                    __ModifyVersionIdCommand0 = command;
                }
                __ModifyVersionIdCommand0.ExecuteNonQuery();
            }
        }

        // query: "UPDATE Folders SET contentVersionId=@contentVersionId WHERE id=@id"
        [ExecuteDbCommand("UPDATE Folders SET contentVersionId=@contentVersionId WHERE id=@id")]
        private void ModifyContentVersionId(ulong id, object? contentVersionId)
        {
            using (__ModifyContentVersionIdCommand0Lock.EnterScope())
            {
                if (__ModifyContentVersionIdCommand0 != null)
                {
                    __ModifyContentVersionIdCommand0.Parameters[0].Value = id;
                    // The value is bound as given, so its stored SQLite type follows the runtime
                    // type of the object. FindByOids reads it back with GetValue, or null for SQL
                    // NULL.
                    __ModifyContentVersionIdCommand0.Parameters[1].Value = contentVersionId ?? DBNull.Value;
                }
                else
                {
                    SqliteCommand command = databaseConnection.CreateCommand();
                    command.CommandText = "UPDATE Folders SET contentVersionId=@contentVersionId WHERE id=@id";
                    command.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@contentVersionId", contentVersionId ?? DBNull.Value) { IsNullable = true });
                    command.Transaction = null;
                    command.Prepare();
                    __ModifyContentVersionIdCommand0 = command;
                }
                __ModifyContentVersionIdCommand0.ExecuteNonQuery();
            }
        }

        // query: "UPDATE Folders SET syncFlags=@synchronizationFlags WHERE id=@id"
        [ExecuteDbCommand("UPDATE Folders SET syncFlags=@synchronizationFlags WHERE id=@id")]
        private void ModifySyncFlags(ulong id, ulong synchronizationFlags)
        {
            using (__ModifySyncFlagsCommand0Lock.EnterScope())
            {
                if (__ModifySyncFlagsCommand0 != null)
                {
                    __ModifySyncFlagsCommand0.Parameters[0].Value = id;
                    __ModifySyncFlagsCommand0.Parameters[1].Value = synchronizationFlags;
                }
                else
                {
                    SqliteCommand command = databaseConnection.CreateCommand();
                    command.CommandText = "UPDATE Folders SET syncFlags=@synchronizationFlags WHERE id=@id";
                    command.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@synchronizationFlags", synchronizationFlags) { IsNullable = false });
                    command.Transaction = null;
                    command.Prepare();
                    __ModifySyncFlagsCommand0 = command;
                }
                __ModifySyncFlagsCommand0.ExecuteNonQuery();
            }
        }

        // query: "UPDATE Folders SET syncFolder=@oldFolderId WHERE id=@id"
        [ExecuteDbCommand("UPDATE Folders SET syncFolder=@oldFolderId WHERE id=@id")]
        private void ModifySyncFolder(ulong id, ulong oldFolderId)
        {
            using (__ModifySyncFolderCommand0Lock.EnterScope())
            {
                if (__ModifySyncFolderCommand0 != null)
                {
                    __ModifySyncFolderCommand0.Parameters[0].Value = id;
                    // The parameter named @oldFolderId fills the syncFolder column, and Update
                    // passes item.OldFolderId into it.
                    __ModifySyncFolderCommand0.Parameters[1].Value = oldFolderId;
                }
                else
                {
                    SqliteCommand command = databaseConnection.CreateCommand();
                    command.CommandText = "UPDATE Folders SET syncFolder=@oldFolderId WHERE id=@id";
                    command.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@oldFolderId", oldFolderId) { IsNullable = false });
                    command.Transaction = null;
                    command.Prepare();
                    __ModifySyncFolderCommand0 = command;
                }
                __ModifySyncFolderCommand0.ExecuteNonQuery();
            }
        }

        // query: "UPDATE Folders SET displayName=@displayName WHERE id=@id"
        [ExecuteDbCommand("UPDATE Folders SET displayName=@displayName WHERE id=@id")]
        private void ModifyDisplayName(ulong id, string? displayName)
        {
            using (__ModifyDisplayNameCommand0Lock.EnterScope())
            {
                if (__ModifyDisplayNameCommand0 != null)
                {
                    __ModifyDisplayNameCommand0.Parameters[0].Value = id;
                    // A null display name is stored as SQL NULL, and FindByOids reads it back as
                    // null.
                    __ModifyDisplayNameCommand0.Parameters[1].Value = (object?)displayName ?? DBNull.Value;
                }
                else
                {
                    SqliteCommand command = databaseConnection.CreateCommand();
                    command.CommandText = "UPDATE Folders SET displayName=@displayName WHERE id=@id";
                    command.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@displayName", (object?)displayName ?? DBNull.Value) { IsNullable = true });
                    command.Transaction = null;
                    command.Prepare();
                    __ModifyDisplayNameCommand0 = command;
                }
                __ModifyDisplayNameCommand0.ExecuteNonQuery();
            }
        }

        // query: "UPDATE Folders SET color=@color WHERE id=@id"
        [ExecuteDbCommand("UPDATE Folders SET color=@color WHERE id=@id")]
        private void ModifyColor(ulong id, int? color)
        {
            using (__ModifyColorCommand0Lock.EnterScope())
            {
                if (__ModifyColorCommand0 != null)
                {
                    __ModifyColorCommand0.Parameters[0].Value = id;
                    // A null color is stored as SQL NULL.
                    __ModifyColorCommand0.Parameters[1].Value = (object?)color ?? DBNull.Value;
                }
                else
                {
                    SqliteCommand command = databaseConnection.CreateCommand();
                    command.CommandText = "UPDATE Folders SET color=@color WHERE id=@id";
                    command.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@color", (object?)color ?? DBNull.Value) { IsNullable = true });
                    command.Transaction = null;
                    command.Prepare();
                    __ModifyColorCommand0 = command;
                }
                __ModifyColorCommand0.ExecuteNonQuery();
            }
        }

        // query: "UPDATE Folders SET name=@name WHERE id=@id;
        //         UPDATE Folders SET \"path\"=(SELECT \"path\" || \"delimiter\" FROM Folders WHERE \"id\"=@parentFolderId) || @name || SUBSTR(\"path\", @oldPrefixLength + 1, LENGTH(\"path\") - @oldPrefixLength) WHERE (\"path\" || \"delimiter\") LIKE (@oldPrefix || '%') ESCAPE '\\';
        //         SELECT \"path\" FROM Folders WHERE \"id\"=@id"
        // rowType: string
        [ExecuteDbCommand("UPDATE Folders SET name=@name WHERE id=@id; UPDATE Folders SET \"path\"=(SELECT \"path\" || \"delimiter\" FROM Folders WHERE \"id\"=@parentFolderId) || @name || SUBSTR(\"path\", @oldPrefixLength + 1, LENGTH(\"path\") - @oldPrefixLength) WHERE (\"path\" || \"delimiter\") LIKE (@oldPrefix || '%') ESCAPE '\\'; SELECT \"path\" FROM Folders WHERE \"id\"=@id")]
        private string ModifyName(ulong id, string name, ulong parentFolderId, string oldPrefix, int oldPrefixLength)
        {
            using (__ModifyNameCommand0Lock.EnterScope())
            {
                if (__ModifyNameCommand0 != null)
                {
                    // The five positions follow the Add order in the else branch.
                    __ModifyNameCommand0.Parameters[0].Value = id;
                    __ModifyNameCommand0.Parameters[1].Value = name;
                    __ModifyNameCommand0.Parameters[2].Value = parentFolderId;
                    __ModifyNameCommand0.Parameters[3].Value = oldPrefix;
                    __ModifyNameCommand0.Parameters[4].Value = oldPrefixLength;
                }
                else
                {
                    SqliteCommand command = databaseConnection.CreateCommand();
                    // Three statements run in order: set the name, rewrite the path of every row
                    // whose path plus its own delimiter starts with @oldPrefix, then read this
                    // folder's new path. Each new path is the parent's path and delimiter, then
                    // the new name, then whatever followed the old prefix. Example: with old path
                    // Inbox/Work and delimiter '/', Update passes oldPrefix Inbox/Work/ and
                    // oldPrefixLength 10. Renaming to Jobs turns Inbox/Work into Inbox/ + Jobs +
                    // '', and Inbox/Work/A into Inbox/Jobs/A.
                    command.CommandText = "UPDATE Folders SET name=@name WHERE id=@id; UPDATE Folders SET \"path\"=(SELECT \"path\" || \"delimiter\" FROM Folders WHERE \"id\"=@parentFolderId) || @name || SUBSTR(\"path\", @oldPrefixLength + 1, LENGTH(\"path\") - @oldPrefixLength) WHERE (\"path\" || \"delimiter\") LIKE (@oldPrefix || '%') ESCAPE '\\'; SELECT \"path\" FROM Folders WHERE \"id\"=@id";
                    command.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@name", name) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@parentFolderId", parentFolderId) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@oldPrefix", oldPrefix) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@oldPrefixLength", oldPrefixLength) { IsNullable = false });
                    command.Transaction = null;
                    command.Prepare();
                    __ModifyNameCommand0 = command;
                }
                // The row comes from the final SELECT, so the returned string is this folder's
                // path after the rewrite.
                using (SqliteDataReader reader = __ModifyNameCommand0.ExecuteReader())
                {
                    if (reader.Read())
                        return reader.GetString(0);
                    throw new InvalidOperationException("Method ModifyName failed to return result");
                }
            }
        }

        // query: "UPDATE Folders SET parentFolderId=@parentFolderId WHERE id=@id;
        //         UPDATE Folders SET \"path\"=(SELECT \"path\" || \"delimiter\" FROM Folders WHERE \"id\"=@parentFolderId) || SUBSTR(\"path\", @oldPrefixLength + 1, LENGTH(\"path\") - @oldPrefixLength) WHERE (\"path\" || \"delimiter\") LIKE (@oldPrefix || '%') ESCAPE '\\';
        //         SELECT \"path\" FROM Folders WHERE \"id\"=@id"
        // rowType: string
        [ExecuteDbCommand("UPDATE Folders SET parentFolderId=@parentFolderId WHERE id=@id; UPDATE Folders SET \"path\"=(SELECT \"path\" || \"delimiter\" FROM Folders WHERE \"id\"=@parentFolderId) || SUBSTR(\"path\", @oldPrefixLength + 1, LENGTH(\"path\") - @oldPrefixLength) WHERE (\"path\" || \"delimiter\") LIKE (@oldPrefix || '%') ESCAPE '\\'; SELECT \"path\" FROM Folders WHERE \"id\"=@id")]
        private string ModifyParentFolderId(ulong id, ulong parentFolderId, string oldPrefix, int oldPrefixLength)
        {
            using (__ModifyParentFolderIdCommand0Lock.EnterScope())
            {
                if (__ModifyParentFolderIdCommand0 != null)
                {
                    // The four positions follow the Add order in the else branch.
                    __ModifyParentFolderIdCommand0.Parameters[0].Value = id;
                    __ModifyParentFolderIdCommand0.Parameters[1].Value = parentFolderId;
                    __ModifyParentFolderIdCommand0.Parameters[2].Value = oldPrefix;
                    __ModifyParentFolderIdCommand0.Parameters[3].Value = oldPrefixLength;
                }
                else
                {
                    SqliteCommand command = databaseConnection.CreateCommand();
                    // Same shape as ModifyName, but the part kept is everything after the old
                    // parent prefix, name included. Moving Inbox/Work (name Work) under Archive
                    // with delimiter '/': Update passes oldPrefixLength 10 - 4 = 6, so SUBSTR from
                    // position 7 keeps Work and Work/A, giving Archive/Work and Archive/Work/A.
                    // The path uses @parentFolderId directly, so setting the column first does not
                    // change the result.
                    command.CommandText = "UPDATE Folders SET parentFolderId=@parentFolderId WHERE id=@id; UPDATE Folders SET \"path\"=(SELECT \"path\" || \"delimiter\" FROM Folders WHERE \"id\"=@parentFolderId) || SUBSTR(\"path\", @oldPrefixLength + 1, LENGTH(\"path\") - @oldPrefixLength) WHERE (\"path\" || \"delimiter\") LIKE (@oldPrefix || '%') ESCAPE '\\'; SELECT \"path\" FROM Folders WHERE \"id\"=@id";
                    command.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@parentFolderId", parentFolderId) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@oldPrefix", oldPrefix) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@oldPrefixLength", oldPrefixLength) { IsNullable = false });
                    command.Transaction = null;
                    command.Prepare();
                    __ModifyParentFolderIdCommand0 = command;
                }
                // The row comes from the final SELECT and carries the folder's path under its new
                // parent.
                using (SqliteDataReader reader = __ModifyParentFolderIdCommand0.ExecuteReader())
                {
                    if (reader.Read())
                        return reader.GetString(0);
                    throw new InvalidOperationException("Method ModifyParentFolderId failed to return result");
                }
            }
        }

        // query: "UPDATE Folders SET \"path\"=(SELECT \"path\" || @delimiter FROM Folders WHERE \"id\"=@id) || SUBSTR(\"path\", @oldPrefixLength + 1, LENGTH(\"path\") - @oldPrefixLength) WHERE \"path\" LIKE (REPLACE((SELECT \"path\" || \"delimiter\" FROM Folders WHERE \"id\"=@id),'%','\\%') || '%') ESCAPE '\\';
        //         UPDATE Folders SET delimiter=@delimiter WHERE id=@id;"
        [ExecuteDbCommand("UPDATE Folders SET \"path\"=(SELECT \"path\" || @delimiter FROM Folders WHERE \"id\"=@id) || SUBSTR(\"path\", @oldPrefixLength + 1, LENGTH(\"path\") - @oldPrefixLength) WHERE \"path\" LIKE (REPLACE((SELECT \"path\" || \"delimiter\" FROM Folders WHERE \"id\"=@id),'%','\\%') || '%') ESCAPE '\\'; UPDATE Folders SET delimiter=@delimiter WHERE id=@id;")]
        private void ModifyDelimiter(ulong id, char delimiter, int oldPrefixLength)
        {
            using (__ModifyDelimiterCommand0Lock.EnterScope())
            {
                if (__ModifyDelimiterCommand0 != null)
                {
                    __ModifyDelimiterCommand0.Parameters[0].Value = id;
                    // The char is bound as a one-character string, the same form Store writes
                    // through Delimiter.ToString().
                    __ModifyDelimiterCommand0.Parameters[1].Value = delimiter.ToString();
                    __ModifyDelimiterCommand0.Parameters[2].Value = oldPrefixLength;
                }
                else
                {
                    SqliteCommand command = databaseConnection.CreateCommand();
                    // Paths are rewritten before the delimiter column changes, because the match
                    // pattern is built from this folder's stored path and stored delimiter.
                    // Updating the delimiter first would build the pattern from the new one and
                    // miss the descendants. REPLACE escapes % in that prefix. Only rows below the
                    // folder match. Example: Inbox, changing from '/' to '.' with oldPrefixLength
                    // 6, turns Inbox/A into Inbox. + A = Inbox.A. Inbox/A/B becomes Inbox.A/B,
                    // because A keeps its own '/'.
                    command.CommandText = "UPDATE Folders SET \"path\"=(SELECT \"path\" || @delimiter FROM Folders WHERE \"id\"=@id) || SUBSTR(\"path\", @oldPrefixLength + 1, LENGTH(\"path\") - @oldPrefixLength) WHERE \"path\" LIKE (REPLACE((SELECT \"path\" || \"delimiter\" FROM Folders WHERE \"id\"=@id),'%','\\%') || '%') ESCAPE '\\'; UPDATE Folders SET delimiter=@delimiter WHERE id=@id;";
                    command.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@delimiter", delimiter.ToString()) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@oldPrefixLength", oldPrefixLength) { IsNullable = false });
                    command.Transaction = null;
                    command.Prepare();
                    __ModifyDelimiterCommand0 = command;
                }
                __ModifyDelimiterCommand0.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Registers the table name Folders with the base repository. No state of its own is set up
        /// here, because every command is created lazily.
        /// </summary>
        public DbFolderRepository(DataStore dataStore, string dbLocation, SingleFileDatabaseContext singleFileDatabaseContext)
            : base(dataStore, dbLocation, "Folders", singleFileDatabaseContext, ["folders"], [], false)
        {
        }

        /// <summary>
        /// Builds one folder from a row already read in FindByOids, then fills its Properties from
        /// FolderAttributes under the LoadProperties command lock.
        /// </summary>
        private IFolder Load(ulong id, ulong parentFolderId, string name, char delimiter, string path, FolderFlags folderFlags,
            UniqueId? uniqueId, VersionId? versionId, ulong syncFlags, ulong syncFolder, object? contentVersionId, string? displayName, int? color)
        {
            FolderRepositoryItem folder = new FolderRepositoryItem(id, parentFolderId, name, delimiter, path, folderFlags, uniqueId, versionId, syncFlags,
                syncFolder, contentVersionId, displayName, color);
            // The typed reader keeps the LoadProperties lock until it is disposed, so it must not
            // be left undisposed. Each (name, value) row is added to the new folder's Properties.
            LoadProperties(folder.Oid).ForEachAndDispose(p => { folder.Properties.Add(p.name, p.value); });
            return folder;
        }

        /// <summary>
        /// Writes a new row and its attributes, then returns a fresh FolderRepositoryItem instead
        /// of the input item, carrying the oid and the path the database produced. The caller's
        /// item is not modified.
        /// </summary>
        protected override IFolder Store(IFolder item)
        {
            // GetPrimaryKey supplies the value written to the id column; the oid used afterwards
            // is the one read back from SQLite.
            ulong id = GetPrimaryKey();
            (ulong oid, string path) = Add(id, item.Name, item.ParentFolderId, item.Delimiter.ToString(), item.Flags, item.UniqueId,
                item.VersionId, item.SynchronizationFlags, item.OldFolderId, item.ContentVersionId, item.DisplayName, item.Color); // Insert and retrieve resulting Oid and path
            ClearProperties(oid); // Delete all old properties, if the key already exists
            // Attributes are keyed by the oid that Add returned, the same value LoadProperties
            // filters on.
            foreach ((string name, object? value) in item.Properties)
            {
                AddProperty(oid, name, value);
            }
            // The path comes from Add's result, so it reflects the parent row at insert time, or
            // '' when no parent row existed.
            FolderRepositoryItem folder = new FolderRepositoryItem(oid, item.ParentFolderId, item.Name, item.Delimiter, path, item.Flags, item.UniqueId,
                item.VersionId, item.SynchronizationFlags, item.OldFolderId, item.ContentVersionId, item.DisplayName, item.Color);
            // Each pair is copied into the returned item's Properties, so the item matches what
            // was written.
            foreach ((string name, object? value) in item.Properties)
            {
                folder.Properties.Add(name, value);
            }
            return folder;
        }

        /// <summary>
        /// Applies each listed change of each item as a separate SQL call, in the order
        /// propertyNames gives. A name with no branch, including null, throws
        /// NotSupportedException, and any names handled before it have already been written.
        /// </summary>
        protected override void Update(IEnumerable<IFolder> items, IEnumerable<string> propertyNames)
        {
            foreach (IFolder item in items)
            {
                foreach (string propertyName in propertyNames)
                {
                    // Every properties-related name triggers a full clear and rewrite from
                    // item.Properties, so several such names in one call repeat the same rewrite.
                    if (propertyName == "properties" || propertyName?.StartsWith("properties:") == true) // "properties:+" and "properties:-" are present when tracking is enabled
                    {
                        ClearProperties(item.Oid);
                        foreach ((string name, object? value) in item.Properties)
                        {
                            AddProperty(item.Oid, name, value);
                        }
                    }
                    else if (propertyName == "isDeleted") // No need to change a single thing
                    { }
                    else if (propertyName == "parentFolderId") // Path has changed
                    {
                        // The old path is kept so that in-memory subfolders still holding the old
                        // prefix can be recognised. The pattern escapes % so it matches literally,
                        // and it ends with the delimiter, so a sibling such as Inbox/Workshop/
                        // does not match Inbox/Work/.
                        string? oldPath = item.Path;
                        // Path length minus name length is the length of the old parent prefix
                        // including its delimiter. SQL strips that prefix and puts the new
                        // parent's in its place; the returned path becomes item.Path.
                        item.Path = ModifyParentFolderId(item.Oid, item.ParentFolderId, item.Path!.Replace("%", "\\%") + item.Delimiter, item.Path.Length - item.Name.Length);
                        // Objects that already carry the new path fail the StartsWith test and are
                        // left alone. The others swap their first oldPath.Length characters, so
                        // Inbox/Work/A becomes Archive/Work/A.
                        foreach (IFolder subFolder in Find(new FolderPathQuery(item.Path + item.Delimiter, true)))
                            if (subFolder.Path?.StartsWith(oldPath + item.Delimiter) == true)
                                subFolder.Path = item.Path + subFolder.Path[oldPath!.Length..];
                    }
                    else if (propertyName == "name")
                    {
                        string? oldPath = item.Path;
                        // Here the full old path length is passed, so SQL swaps the whole old path
                        // for the parent prefix plus the new name and keeps only what follows it.
                        item.Path = ModifyName(item.Oid, item.Name, item.ParentFolderId, item.Path!.Replace("%", "\\%") + item.Delimiter, item.Path.Length);
                        foreach (IFolder subFolder in Find(new FolderPathQuery(item.Path + item.Delimiter, true)))
                            if (subFolder.Path?.StartsWith(oldPath + item.Delimiter) == true)
                                subFolder.Path = item.Path + subFolder.Path[oldPath!.Length..];
                    }
                    else if (propertyName == "delimiter")
                    {
                        // The prefix length is the path length plus one, which covers the path and
                        // the single old delimiter character that ModifyDelimiter replaces in each
                        // descendant.
                        ModifyDelimiter(item.Oid, item.Delimiter, item.Path!.Length + 1);
                        // By now the rows carry the new delimiter, so the search uses item.Path
                        // plus the new one. Each returned object has the character right after
                        // item.Path replaced, which leaves objects already holding the new path
                        // unchanged.
                        foreach (IFolder subFolder in Find(new FolderPathQuery(item.Path + item.Delimiter)))
                            subFolder.Path = item.Path + item.Delimiter + subFolder.Path?[(item.Path.Length + 1)..]; // Whether the path is null or empty doesn't matter, no valid path can exist without this folder
                    }
                    else if (propertyName == "flags")
                        ModifyFlags(item.Oid, item.Flags);
                    else if (propertyName == "uniqueId")
                        ModifyUniqueId(item.Oid, item.UniqueId);
                    else if (propertyName == "versionId")
                        ModifyVersionId(item.Oid, item.VersionId);
                    else if (propertyName == "contentVersionId")
                        ModifyContentVersionId(item.Oid, item.ContentVersionId);
                    else if (propertyName == "syncFlags")
                        ModifySyncFlags(item.Oid, item.SynchronizationFlags);
                    else if (propertyName == "syncFolder")
                        ModifySyncFolder(item.Oid, item.OldFolderId);
                    else if (propertyName == "displayName")
                        ModifyDisplayName(item.Oid, item.DisplayName);
                    else if (propertyName == "color")
                        ModifyColor(item.Oid, item.Color);
                    else
                        throw new NotSupportedException();
                }
            }
        }

        /// <summary>
        /// Base invalidation runs first. Then each in-memory folder is marked Deleted by OR-ing the
        /// flag, so its other flags are kept.
        /// </summary>
        protected override void Invalidate(IEnumerable<IFolder> items)
        {
            base.Invalidate(items);
            foreach (IFolder folder in items)
                folder.Flags |= FolderFlags.Deleted;
        }

        /// <summary>
        /// Deletes the folders' attribute rows, then passes the same list to the base. oidList is
        /// inserted as text inside IN (...), so it must already be a comma-separated id list. This
        /// command is created and disposed on every call rather than cached.
        /// </summary>
        protected override void RemoveOids(object? senderContext, string oidList)
        {
            using (IDbCommand command = databaseConnection.CreateCommand())
            {
                command.CommandText = "DELETE FROM FolderAttributes WHERE \"parentId\" IN (" + oidList + ")";
                command.Prepare();
                command.ExecuteNonQuery();
            }
            base.RemoveOids(senderContext, oidList);
        }

        /// <summary>
        /// A FolderIdQuery becomes an OidQuery over the same values, because in these queries a
        /// folder's id and its oid are the same key; FindByOids looks oids up in the id column.
        /// Every other query goes to the base unchanged.
        /// </summary>
        protected override RewrittenCondition FindCallback(QueryCondition query, QueryContext context)
        {
            if (query is FolderIdQuery folderIdQuery)
                return base.FindCallback(new OidQuery(folderIdQuery.Values), context);
            return base.FindCallback(query, context);
        }

        /// <summary>
        /// Fills items[i] for each oids[i], first from objectCache, then for misses from one
        /// SELECT. An oid with no row leaves its slot null. More than 20 oids, or an items array
        /// shorter than oids, throws NotSupportedException before anything is read.
        /// </summary>
        public sealed override void FindByOids(IList<ulong> oids, IFolder?[] items)
        {
            ThrowIfDisposed();
            int oidsCount = oids.Count;
            if (oidsCount > 20 || items.Length < oidsCount)
                throw new NotSupportedException();
            bool hasNull = false;
            // The first pass holds only the cache lock. TryGetValue writes null into items[i] on a
            // miss, so every slot is set, and hasNull records whether any slot is empty.
            lock (objectCache)
            {
                for (int i = 0; i < oidsCount; i++)
                    hasNull |= !objectCache.TryGetValue(oids[i], out items[i]);
            }

            if (hasNull)
            {
                // Misses take the database read lock. Disposal is checked again because it may
                // have happened while this call waited.
                using (databaseLock.ReadLock())
                {
                    ThrowIfDisposed();
                    // The cache lock is taken again inside the read lock. It also guards
                    // loadOidsCommand and oidsToIndex, which all calls share.
                    lock (objectCache)
                    {
                        if (loadOidsCommand == null)
                        {
                            loadOidsCommand = databaseConnection.CreateCommand();
                            // The WHERE list always has 20 placeholders, so one command text
                            // serves any number of misses up to the limit.
                            loadOidsCommand.CommandText = "SELECT \"id\", \"parentFolderId\", \"name\", \"delimiter\", \"path\", \"folderFlags\", \"uniqueId\", \"versionId\", \"syncFlags\", \"syncFolder\", \"contentVersionId\", \"displayName\", \"color\" FROM " + indexTable + " WHERE id in (@id1, @id2, @id3, @id4, @id5, @id6, @id7, @id8, @id9, @id10, @id11, @id12, @id13, @id14, @id15, @id16, @id17, @id18, @id19, @id20)";
                            for (int i = 1; i <= 20; i++)
                                loadOidsCommand.AddParameter($"@id{i}", 0);
                        }

                        // Slots another thread filled between the two passes are picked up from
                        // the cache here. Only oids still missing take a parameter slot, packed
                        // from index 0, and oidsToIndex records where each result belongs.
                        // Example: oids [5, 9, 7] with only 9 cached gives @id1=5, @id2=7 and the
                        // map {5→0, 7→2}.
                        oidsToIndex.Clear();
                        int oidCount = 0;
                        for (int i = 0; i < oidsCount; i++)
                        {
                            if (items[i] == null)
                            {
                                objectCache.TryGetValue(oids[i], out items[i]);
                                if (items[i] == null)
                                {
                                    ((SqliteParameter)loadOidsCommand.Parameters[oidCount++]).Value = oids[i];
                                    oidsToIndex[oids[i]] = i;
                                }
                            }
                        }

                        if (oidCount > 0)
                        {
                            // The unused placeholders get -1 so that no value from an earlier call
                            // stays in the IN list.
                            for (int i = oidCount; i < 20; i++)
                                ((SqliteParameter)loadOidsCommand.Parameters[i]).Value = -1;
                            loadOidsCommand.Transaction = null;
                            using (IDataReader reader = loadOidsCommand.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    // Columns are read by position in the SELECT order. Ids and
                                    // sync values are stored as signed 64-bit integers and cast
                                    // unchecked, and nullable columns become null.
                                    IFolder item = Load(unchecked((ulong)reader.GetInt64(0)), unchecked((ulong)reader.GetInt64(1)), reader.GetString(2), reader.GetChar(3),
                                        reader.GetString(4), unchecked((FolderFlags)reader.GetInt32(5)), reader.GetUniqueId(6), reader.GetVersionId(7),
                                        unchecked((ulong)reader.GetInt64(8)), unchecked((ulong)reader.GetInt64(9)), reader.IsDBNull(10) ? null : reader.GetValue(10),
                                        reader.IsDBNull(11) ? null : reader.GetString(11), reader.IsDBNull(12) ? null : reader.GetInt32(12));
                                    // The row's id finds its slot through oidsToIndex. The folder
                                    // is also put in objectCache, so a later call for it succeeds
                                    // in the first pass.
                                    int index = oidsToIndex[item.Oid];
                                    items[index] = item;
                                    objectCache[item.Oid] = item;
                                }
                            }
                        }
                    }
                }
            }
        }

        public override int HighestSupportedVersion => 13;

        /// <summary>
        /// Base cleanup runs first, then every cached command is disposed. The ?. is needed because
        /// each command exists only if its method was called at least once.
        /// </summary>
        protected override void OnDisposingGeneratedCode()
        {
            base.OnDisposingGeneratedCode();
            loadOidsCommand?.Dispose();
            __LoadPropertiesCommand0?.Dispose();
            __AddCommand0?.Dispose();
            __AddPropertyCommand0?.Dispose();
            __ClearPropertiesCommand0?.Dispose();
            __ModifyFlagsCommand0?.Dispose();
            __ModifyUniqueIdCommand0?.Dispose();
            __ModifyVersionIdCommand0?.Dispose();
            __ModifyContentVersionIdCommand0?.Dispose();
            __ModifySyncFlagsCommand0?.Dispose();
            __ModifySyncFolderCommand0?.Dispose();
            __ModifyDisplayNameCommand0?.Dispose();
            __ModifyColorCommand0?.Dispose();
            __ModifyNameCommand0?.Dispose();
            __ModifyParentFolderIdCommand0?.Dispose();
            __ModifyDelimiterCommand0?.Dispose();
        }

        /// <summary>
        /// Typed view over the LoadProperties reader that also owns that command's lock. The lock
        /// taken in LoadProperties is released only when this wrapper is disposed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private class LoadPropertiesTypedReader0 : ITypedDataReader<(string name, object? value)>, IDisposable
        {
            private readonly IDataReader reader;
            private readonly Lock commandLock;
            private bool disposed;

            public LoadPropertiesTypedReader0(IDataReader reader, Lock @lock)
            {
                this.reader = reader;
                commandLock = @lock;
            }

            /// <summary>
            /// Returns false at the end of the rows and sets row to default. A SQL NULL value
            /// becomes null, and names are read as strings.
            /// </summary>
            public bool TryRead([NotNullWhen(true)] out (string name, object? value) row)
            {
                if (reader.Read())
                {
                    row = (reader.GetString(0), reader.IsDBNull(1) ? null : reader.GetValue(1));
                    return true;
                }
                row = default;
                return false;
            }

            /// <summary>
            /// The finalizer runs Dispose for a wrapper that was never disposed.
            /// </summary>
            ~LoadPropertiesTypedReader0()
            {
                Dispose();
            }

            /// <summary>
            /// The inner reader is disposed on every call, but the disposed flag makes the lock
            /// exit happen only once, because exiting a Lock that the thread does not hold throws.
            /// </summary>
            public void Dispose()
            {
                reader.Dispose();
                if (!disposed)
                {
                    disposed = true;
                    commandLock.Exit();
                }
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Moves the inner reader to its next result set; the LoadProperties SQL has a single
            /// SELECT.
            /// </summary>
            public bool NextResult()
            {
                return reader.NextResult();
            }
        }
    }
}
