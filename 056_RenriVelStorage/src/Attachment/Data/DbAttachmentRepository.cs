/*
 * Stores attachments in an SQLite table, with metadata in columns and content in a blob written
 * and read through incremental blob access. Store inserts a row with a zero-filled blob and then
 * streams the content into it. Reads return metadata-only items whose content is fetched on demand
 * through LoadAttachmentContent. FindByOids serves up to 20 oids at once, first from the shared
 * object cache and then with one parameterised query for the misses. Updates are not supported.
 */
using Microsoft.Data.Sqlite;
using RenriVel.Attachments;
using RenriVel.Storage.Attachment.Query;
using RenriVel.Storage.Backup;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Streams;
using System;
using System.Collections.Generic;
using System.Data;

namespace RenriVel.Storage.Attachment.Data;

public partial class DbAttachmentRepository
    : DbRepository<IAttachmentRepositoryItem>
{
    public DbAttachmentRepository(DataStore dataStore, string dbLocation, SingleFileDatabaseContext singleFileDatabaseContext)
        : base(dataStore, dbLocation, "Attachments", singleFileDatabaseContext, ["attachments"], [], false)
    {
    }

    /// <summary>
    /// Rows with a NULL attachmentType get the enum's default value. Rows with a NULL contentType
    /// get application/octet-stream.
    /// </summary>
    private IAttachmentRepositoryItem Load(ulong id, ulong attachmentsItemId, AttachmentsItemType type, AttachmentType? attachmentType, string filename, long size, string description, string referenceUri, string contentType)
    {
        return new DbAttachmentRepositoryItem(id, this, attachmentsItemId, type, attachmentType.GetValueOrDefault(), filename, size, description, referenceUri, contentType ?? "application/octet-stream");
    }

    /// <summary>
    /// Returns null when the repository is already disposed, or when disposal is signalled during
    /// the copy; callers treat null as no content.
    /// </summary>
    internal ScatteredMemoryStream LoadAttachmentContent(DbAttachmentRepositoryItem attachment)
    {
        using (databaseLock.ReadLock())
        {
            if (IsDisposed)
            {
                return null;
            }
            // Opens the blob read-only on the row whose rowid is the attachment's oid.
            using var sqliteBlob = new SqliteBlob(databaseConnection, CurrentDbName, "Attachments", "content", (long)attachment.Oid, true);
            // The initial capacity comes from the stored size, narrowed to int.
            var memoryStream = new ScatteredMemoryStream((int)attachment.Size);
            Streams.StreamHelper.CopyStream(sqliteBlob, memoryStream, DisposeCancellationToken, null);
            if (DisposeCancellationToken.IsCancellationRequested)
            {
                return null;
            }

            memoryStream.Position = 0;
            return memoryStream;
        }
    }

    /// <summary>
    /// Schema name passed to SqliteBlob: main when everything is kept in one file, otherwise the
    /// separate attachments database.
    /// </summary>
    string CurrentDbName => IsSingleFileDatabase ? "main" : "attachments";

    protected override IAttachmentRepositoryItem Store(IAttachmentRepositoryItem attachment)
    {
        // Filename and description are bound as non-nullable, so a null value is rejected before a
        // key is taken or a row is written.
        if (attachment.Filename == null)
        {
            throw new ArgumentException("Attachment filename cannot be null.");
        }

        if (attachment.Description == null)
        {
            throw new ArgumentException("Attachment description cannot be null.");
        }

        ulong oid = GetPrimaryKey();
        // The row is inserted first with a zero blob of attachment.Size bytes. The blob opened
        // next cannot grow, so Size must cover the whole content; any bytes left unwritten stay
        // zero.
        Add(oid, attachment.AttachmentsItemOid, attachment.Type, attachment.AttachmentType, attachment.Filename, attachment.Size, attachment.Description, attachment.ReferenceUri, attachment.ContentType);
        using var sqliteBlob = new SqliteBlob(databaseConnection, CurrentDbName, "Attachments", "content", (long)oid, false);
        using var sourceStream = attachment.ContentStream;
        Streams.StreamHelper.CopyStream(sourceStream, sqliteBlob, default, null);
        // The returned item is built from the input item, and the base constructor reads that
        // item's ContentStream a second time.
        return new DbAttachmentRepositoryItem(oid, this, attachment);
    }

    protected override void Update(IEnumerable<IAttachmentRepositoryItem> attachmentItems, IEnumerable<string> propertyNames)
        => throw new NotSupportedException();

    /// <summary>
    /// Maps each oid being loaded to its slot in the caller's array. The field is shared between
    /// calls and used only while objectCache is locked.
    /// </summary>
    private readonly Dictionary<ulong, int> oidsToIndex = new(20);

    public override int HighestSupportedVersion => 2;

    public sealed override void FindByOids(IList<ulong> oids, IAttachmentRepositoryItem[] items)
    {
        ThrowIfDisposed();
        int count = oids.Count;
        // The query has 20 placeholders, so more than 20 oids, or an array shorter than the oid
        // list, throws.
        if (count > 20 || items.Length < count)
        {
            throw new NotSupportedException();
        }

        bool anyMissing = false;
        // The first pass fills slots from the cache; if every oid hits, no database lock is taken.
        lock (objectCache)
        {
            for (int i = 0; i < count; i++)
            {
                anyMissing |= !objectCache.TryGetValue(oids[i], out items[i]);
            }
        }

        if (!anyMissing)
        {
            return;
        }

        using (databaseLock.ReadLock())
        {
            ThrowIfDisposed();
            // The cache is checked again under the lock, since another thread may have loaded some
            // of the missing items after the first pass.
            lock (objectCache)
            {
	            if (loadOidsCommand == null)
	            {
		            loadOidsCommand = databaseConnection.CreateCommand();
		            // The command always has 20 placeholders, and they are rebound on every call.
		            loadOidsCommand.CommandText = @"SELECT ""id"", ""attachmentsItemId"", ""type"", ""attachmentType"", ""filename"", ""size"", ""description"", ""referenceUri"", ""contentType"" FROM " + indexTable + @" WHERE id in (@id1, @id2, @id3, @id4, @id5, @id6, @id7, @id8, @id9, @id10, @id11, @id12, @id13, @id14, @id15, @id16, @id17, @id18, @id19, @id20)";
		            for (int i = 1; i <= 20; i++)
		            {
			            loadOidsCommand.AddParameter($"@id{i}", 0);
		            }
	            }

	            oidsToIndex.Clear();
                // j counts misses, and each miss is bound to the next placeholder in order.
                // Example: oids [5, 7, 9] with 7 cached bind @id1=5 and @id2=9, giving oidsToIndex
                // {5→0, 9→2}. A repeated oid maps only to its last slot, so its earlier slots stay
                // null.
                int j = 0;
                for (int i = 0; i < count; i++)
                {
                    if (items[i] != null)
                    {
                        continue;
                    }
                    objectCache.TryGetValue(oids[i], out items[i]);
                    if (items[i] == null)
                    {
                        loadOidsCommand.Parameters[j++].Value = oids[i];
                        oidsToIndex[oids[i]] = i;
                    }
                }
                if (j == 0)
                {
                    return;
                }

                // Unused placeholders are set to -1 so that values left over from an earlier call
                // do not pull back other rows.
                for (int i = j; i < 20; i++)
                {
                    loadOidsCommand.Parameters[i].Value = -1;
                }
                loadOidsCommand.Transaction = null;
                using var reader = loadOidsCommand.ExecuteReader();
                // Oids with no matching row leave their slot null. Each row found is placed both
                // in its slot and in the cache.
                while (reader.Read())
                {
                    var item = Load((ulong)reader.GetInt64(0), (ulong)reader.GetInt64(1), (AttachmentsItemType)reader.GetInt32(2), reader.IsDBNull(3) ? (AttachmentType?)null : (AttachmentType)reader.GetInt32(3), reader.GetString(4), reader.GetInt64(5), reader.GetString(6), reader.IsDBNull(7) ? null : reader.GetString(7), reader.IsDBNull(8) ? null : reader.GetString(8));
                    int index = oidsToIndex[item.Oid];
                    items[index] = item;
                    objectCache[item.Oid] = item;
                }
            }
        }
    }

    /// <summary>
    /// Disposes both cached commands after the base class's own cleanup.
    /// </summary>
    protected override void OnDisposingGeneratedCode()
    {
        base.OnDisposingGeneratedCode();
        loadOidsCommand?.Dispose();
        addCommand?.Dispose();
    }
}
