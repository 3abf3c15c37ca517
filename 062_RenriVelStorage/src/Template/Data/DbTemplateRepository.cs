/*
 * Keeps templates in SQLite: a row in the index table holds each template's fields,
 * TemplateContent holds its body and styles, and TemplateAttachment holds its attachment metadata
 * and content blobs, all keyed by the template id through parentId. Store inserts all three parts,
 * Update writes only the named properties inside a per-item transaction, and RemoveOids deletes
 * the child rows after the base removal. FindByOids serves items from the shared objectCache first
 * and loads the rest with one batched query of up to 20 ids. Reads take databaseLock's read lock,
 * and objectCache is locked whenever it is read or filled.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using RenriVel.Collections;
using RenriVel.Storage.Data;
using RenriVel.Streams;
using Microsoft.Data.Sqlite;

namespace RenriVel.Storage.Template.Data;

public partial class DbTemplateRepository : DbRepository<ITemplateRepositoryItem>
{
	const string IndexTableName = "Templates";
	/// <summary>
	/// Maps each oid being loaded to its slot in the caller's array; sized for the 20-id batch
	/// limit, reused across calls, and only touched while objectCache is locked.
	/// </summary>
	private readonly Dictionary<ulong, int> oidsToIndex = new(20);
	/// <summary>
	/// Created on the first cache miss in FindByOids and then reused with its 20 fixed parameters.
	/// </summary>
	private SqliteCommand? loadOidsCommand;

	public DbTemplateRepository(DataStore dataStore, string dbLocation)
		: base(dataStore, dbLocation, IndexTableName, null, new[] { "templates" }, Array.Empty<string>())
	{
	}

	/// <summary>
	/// Builds the item from one row's values and reads its attachment rows right away, so each
	/// loaded template costs one more query; a null isModifiedOnClient becomes false.
	/// </summary>
	private ITemplateRepositoryItem Load(ulong id, Guid uniqueId, string name, int priority, bool allowEdit, string subject,
		string? fontFamily, int fontSize, bool fontIsBold, bool fontIsItalic, int? textColor, int? backgroundColor, string? backgroundImage,
		[Column("addr_to")] string? to, [Column("addr_cc")] string? cc, [Column("addr_bcc")] string? bcc, VersionId version, int? emSyncPayloadFormatVersion,
		bool? isModifiedOnClient, DataSource dataSource)
	{
		return new DbTemplateRepositoryItem(this, id, uniqueId, name, priority, allowEdit, subject, fontFamily, fontSize, fontIsBold, fontIsItalic, textColor, backgroundColor, backgroundImage, to, cc, bcc, version, LoadAttachments(id), dataSource, emSyncPayloadFormatVersion)
		{
			IsModifiedOnClient = isModifiedOnClient.GetValueOrDefault()
		};
	}

	/// <summary>
	/// oidList is placed verbatim inside IN (...), so it must already be a comma-separated list of
	/// ids; the content and attachment rows of those templates go with them.
	/// </summary>
	protected override void RemoveOids(object senderContext, string oidList)
	{
		base.RemoveOids(senderContext, oidList);
		using var command = databaseConnection.CreateCommand();
		command.CommandText = $"DELETE FROM TemplateContent WHERE parentId IN ({oidList});" +
		                      $"DELETE FROM TemplateAttachment WHERE parentId IN ({oidList});";
		command.ExecuteNonQuery();
	}

	/// <summary>
	/// The query selects no content column, so the built items hold only attachment metadata and
	/// the attachment row id.
	/// </summary>
	private IEnumerable<ITemplateAttachmentRepositoryItem> LoadAttachments(ulong oid)
	{
		return LoadAttachmentsRows(oid).ToListAndDispose(row =>
			new DbTemplateAttachmentRepositoryItem(row.Id, oid, this, row.FileName, row.Size, row.ContentId, row.ContentType));
	}

	[ExecuteDbCommand("SELECT id, fileName, size, contentId, contentType FROM TemplateAttachment WHERE parentId = @parentId")]
	private partial ITypedDataReader<AttachmentRow> LoadAttachmentsRows(ulong parentId);

	/// <summary>
	/// Field order matches the SELECT column order of LoadAttachmentsRows.
	/// </summary>
	readonly record struct AttachmentRow(ulong Id, string FileName, long Size, string? ContentId, string? ContentType);

	/// <summary>
	/// Returns null if the repository is disposed or disposal cancels the copy; the attachment's
	/// Oid is used as the TemplateAttachment rowid and the blob is opened read-only.
	/// </summary>
	internal ScatteredMemoryStream? LoadAttachmentContent(DbTemplateAttachmentRepositoryItem ta)
	{
		using (databaseLock.ReadLock())
		{
			if (IsDisposed)
				return null;
			using var blob = new SqliteBlob(databaseConnection, CurrentDbName, "TemplateAttachment", "content", (long)ta.Oid, true);
			// Size is cast to int to preallocate the destination, so it assumes an attachment
			// below 2 GiB.
			var dest = new ScatteredMemoryStream((int)ta.Size);
			StreamHelper.CopyStream(blob, dest, DisposeCancellationToken);
			if (DisposeCancellationToken.IsCancellationRequested)
				return null;
			// Rewound so the caller reads from the start.
			dest.Position = 0;
			return dest;
		}
	}

	/// <summary>
	/// Schema name for opening blobs: "main" when everything is one file, otherwise the schema
	/// named "templates".
	/// </summary>
	string CurrentDbName => IsSingleFileDatabase ? "main" : "templates";

	/// <summary>
	/// Inserts the template row, its content row, then each attachment; the returned item wraps the
	/// new id.
	/// </summary>
	protected override ITemplateRepositoryItem Store(ITemplateRepositoryItem item)
	{
		var id = GetPrimaryKey();
		AddTemplate(id, item.UniqueId, item.Name, item.Priority, item.AllowEdit, item.Subject,
			item.FontFamily, item.FontSize, item.FontIsBold, item.FontIsItalic,
			item.TextColor, item.BackgroundColor, item.BackgroundImage,
			item.To, item.Cc, item.Bcc, item.Version, item.EmSyncPayloadFormatVersion, item.IsModifiedOnClient, item.DataSource);

		AddBodyStyles(id, item.Body, item.Styles);
		foreach (var attachment in item.Attachments)
		{
			// AddAttachment reserves a zero-filled blob of Size bytes, and incremental blob I/O
			// cannot change a blob's length, so the content stream must not be longer than Size.
			var rowid = AddAttachment(id, attachment.FileName, attachment.Size, attachment.ContentId, attachment.ContentType);
			// Opened writable on the row just inserted; the content stream is disposed after the
			// copy in 64 KiB chunks.
			using (SqliteBlob blob = new(databaseConnection, CurrentDbName, "TemplateAttachment", "Content", rowid, false))
			using (var data = attachment.Content)
			{
				data.CopyTo(blob, 65536);
			}
		}

		// Reloaded so the item's attachments carry the row ids just assigned.
		item.Attachments = LoadAttachments(id);

		return new TemplateRepositoryItem(id, item);
	}

	/// <summary>
	/// Writes only the named properties of each item; an unknown name throws NotSupportedException.
	/// </summary>
	protected override void Update(IEnumerable<ITemplateRepositoryItem> items, IEnumerable<string> propertyNames)
	{
		var propertyNameSet = new HashSet<string>(propertyNames);
		// An edit is "version only" when every name is sync bookkeeping; an empty set also counts,
		// as IsSubsetOf is true for it. Example: {"name"} is not a subset, so isModifiedOnClient
		// is set to true and written; {"version","dataSource"} leaves the flag alone.
		var versionOnly = propertyNameSet.IsSubsetOf(["version",
			"isModifiedOnClient", "dataSource",
			"emSyncPayloadFormatVersion"]);
		// If the caller names isModifiedOnClient itself, the caller's value is written unchanged.
		var updateIsModifiedOnClient = (!propertyNameSet.Contains("isModifiedOnClient")) && (!versionOnly);
		if (updateIsModifiedOnClient)
			propertyNameSet.Add("isModifiedOnClient");
		foreach (var item in items)
		{
			if (updateIsModifiedOnClient)
				item.IsModifiedOnClient = true;
			var attachmentsModified = false;
			var contentModified = false;
			// One deferred transaction per item; items already committed stay committed if a later
			// item throws, and a throw before Commit leaves this item's updates uncommitted.
			using var transaction = databaseConnection.BeginTransaction(true);
			foreach (var propertyName in propertyNameSet)
			{
				switch (propertyName)
				{
					case "name":
						UpdateTemplateName(transaction, item.Oid, item.Name);
						break;
					case "priority":
						UpdateTemplatePriority(transaction, item.Oid, item.Priority);
						break;
					case "allowEdit":
						UpdateTemplateAllowEdit(transaction, item.Oid, item.AllowEdit);
						break;
					case "subject":
						UpdateTemplateSubject(transaction, item.Oid, item.Subject);
						break;
					case "fontFamily":
						UpdateTemplateFontFamily(transaction, item.Oid, item.FontFamily);
						break;
					case "fontSize":
						UpdateTemplateFontSize(transaction, item.Oid, item.FontSize);
						break;
					case "fontIsBold":
						UpdateTemplateFontIsBold(transaction, item.Oid, item.FontIsBold);
						break;
					case "fontIsItalic":
						UpdateTemplateFontIsItalic(transaction, item.Oid, item.FontIsItalic);
						break;
					case "textColor":
						UpdateTemplateTextColor(transaction, item.Oid, item.TextColor);
						break;
					case "backgroundColor":
						UpdateTemplateBackgroundColor(transaction, item.Oid, item.BackgroundColor);
						break;
					case "backgroundImage":
						UpdateTemplateBackgroundImage(transaction, item.Oid, item.BackgroundImage);
						break;
					case "addr_to":
						UpdateTemplateTo(transaction, item.Oid, item.To);
						break;
					case "addr_cc":
						UpdateTemplateCc(transaction, item.Oid, item.Cc);
						break;
					case "addr_bcc":
						UpdateTemplateBcc(transaction, item.Oid, item.Bcc);
						break;
					// Only flagged here so body and styles are written once after the loop, even
					// when both names are given.
					case "body" or "styles":
						contentModified = true;
						break;
					case "attachments":
						attachmentsModified = true;
						break;
					case "version":
						UpdateTemplateVersion(transaction, item.Oid, item.Version);
						break;
					case "isModifiedOnClient":
						UpdateIsModifiedOnClient(transaction, item.Oid, item.IsModifiedOnClient);
						break;
					case "emSyncPayloadFormatVersion":
						UpdateEmSyncPayloadFormatVersion(transaction, item.Oid, item.EmSyncPayloadFormatVersion);
						break;
					case "dataSource":
						UpdateTemplateDataSource(transaction, item.Oid, item.DataSource);
						break;
					// Thrown before Commit; the in-memory IsModifiedOnClient change made above is
					// not undone.
					default:
						throw new NotSupportedException();
				}
			}
			if (contentModified)
				UpdateBodyStyles(item.Oid, item.Body, item.Styles);
			if (attachmentsModified)
			{
				// Attachments are replaced wholesale: all rows are deleted and the current list
				// reinserted, so each attachment gets a new row id, and the reload below picks
				// those up.
				DeleteAttachments(item.Oid);
				foreach (var attachment in item.Attachments)
				{
					var rowid = AddAttachment(item.Oid, attachment.FileName, attachment.Size, attachment.ContentId, attachment.ContentType);
					using (SqliteBlob blob = new(databaseConnection, CurrentDbName, "TemplateAttachment", "Content", rowid, false))
					using (var data = attachment.Content)
					{
						data.CopyTo(blob, 65536);
					}
				}
				item.Attachments = LoadAttachments(item.Oid);
			}
			transaction.Commit();
		}
	}

	/// <summary>
	/// Unlike LoadAttachmentContent, this throws when the repository is disposed instead of
	/// returning null.
	/// </summary>
	internal (string Body, string? Styles)? LoadBodyAndStyles(ulong parentId)
	{
		using (databaseLock.ReadLock())
		{
			ThrowIfDisposed();
			return LoadBodyAndStylesInternal(parentId);
		}
	}

	[ExecuteDbCommand("SELECT body, styles FROM TemplateContent WHERE parentId = @parentId")]
	private partial (string Body, string? Styles)? LoadBodyAndStylesInternal(ulong parentId);

	[ExecuteDbCommand("INSERT INTO TemplateContent (parentId, body, styles) VALUES (@parentId, @body, @styles);")]
	private partial void AddBodyStyles(ulong parentId, string body, string? styles);

	/// <summary>
	/// zeroblob reserves the content space so Store and Update can write it through SqliteBlob;
	/// last_insert_rowid gives the row to open.
	/// </summary>
	[ExecuteDbCommand("INSERT INTO TemplateAttachment (parentId, FileName, Size, Content, contentId, contentType) VALUES (@parentId, @fileName, @size, zeroblob(@size), @contentId, @contentType); SELECT last_insert_rowid();")]
	private partial long AddAttachment(ulong parentId, string fileName, long size, string? contentId, string? contentType);

	[ExecuteDbCommand("DELETE FROM TemplateAttachment WHERE parentId = @parentId")]
	private partial void DeleteAttachments(ulong parentId);

	/// <summary>
	/// The id is supplied by the caller, from GetPrimaryKey in Store.
	/// </summary>
	[ExecuteDbCommand("""
		INSERT INTO "Templates" ("id", "uniqueId", "name", "priority", "allowEdit", "subject",
		"fontFamily", "fontSize", "fontIsBold", "fontIsItalic", "textColor", "backgroundColor",
		                       "backgroundImage", "addr_to", "addr_cc", "addr_bcc", "version", "emSyncPayloadFormatVersion", "isModifiedOnClient", "dataSource")
		VALUES (@id, @uniqueId, @name, @priority, @allowEdit, @subject, @fontFamily, @fontSize, @fontIsBold,
		      @fontIsItalic, @textColor, @backgroundColor, @backgroundImage,
			      @addr_to, @addr_cc, @addr_bcc, @version, @emSyncPayloadFormatVersion, @isModifiedOnClient, @dataSource);
		""")]
	private partial void AddTemplate(ulong id, Guid uniqueId, string name, int priority, bool allowEdit,
		string subject, string? fontFamily, int fontSize, bool fontIsBold, bool fontIsItalic, int? textColor, int? backgroundColor, string? backgroundImage,
		string? addr_to, string? addr_cc, string? addr_bcc, VersionId version, int? emSyncPayloadFormatVersion, bool? isModifiedOnClient,
		DataSource dataSource);

	[ExecuteDbCommand("UPDATE TemplateContent SET body=@body, styles=@styles WHERE parentId = @parentId")]
	private partial void UpdateBodyStyles(ulong parentId, string body, string? styles);

	/// <summary>
	/// Each single-column update takes the transaction Update opened for the item.
	/// </summary>
	[ExecuteDbCommand("UPDATE \"Templates\" SET \"name\"=@name WHERE id=@id")]
	private partial void UpdateTemplateName(IDbTransaction? transaction, ulong id, string name);
	[ExecuteDbCommand("UPDATE \"Templates\" SET \"priority\"=@priority WHERE id=@id")]
	private partial void UpdateTemplatePriority(IDbTransaction? transaction, ulong id, int priority);
	[ExecuteDbCommand("UPDATE \"Templates\" SET \"allowEdit\"=@allowEdit WHERE id=@id")]
	private partial void UpdateTemplateAllowEdit(IDbTransaction? transaction, ulong id, bool allowEdit);
	[ExecuteDbCommand("UPDATE \"Templates\" SET \"subject\"=@subject WHERE id=@id")]
	private partial void UpdateTemplateSubject(IDbTransaction? transaction, ulong id, string subject);
	[ExecuteDbCommand("UPDATE \"Templates\" SET \"fontFamily\"=@fontFamily WHERE id=@id")]
	private partial void UpdateTemplateFontFamily(IDbTransaction? transaction, ulong id, string? fontFamily);
	[ExecuteDbCommand("UPDATE \"Templates\" SET \"fontSize\"=@fontSize WHERE id=@id")]
	private partial void UpdateTemplateFontSize(IDbTransaction? transaction, ulong id, int fontSize);
	[ExecuteDbCommand("UPDATE \"Templates\" SET \"fontIsBold\"=@fontIsBold WHERE id=@id")]
	private partial void UpdateTemplateFontIsBold(IDbTransaction? transaction, ulong id, bool fontIsBold);
	[ExecuteDbCommand("UPDATE \"Templates\" SET \"fontIsItalic\"=@fontIsItalic WHERE id=@id")]
	private partial void UpdateTemplateFontIsItalic(IDbTransaction? transaction, ulong id, bool fontIsItalic);
	[ExecuteDbCommand("UPDATE \"Templates\" SET \"textColor\"=@textColor WHERE id=@id")]
	private partial void UpdateTemplateTextColor(IDbTransaction? transaction, ulong id, int? textColor);
	[ExecuteDbCommand("UPDATE \"Templates\" SET \"backgroundColor\"=@backgroundColor WHERE id=@id")]
	private partial void UpdateTemplateBackgroundColor(IDbTransaction? transaction, ulong id, int? backgroundColor);
	[ExecuteDbCommand("UPDATE \"Templates\" SET \"backgroundImage\"=@backgroundImage WHERE id=@id")]
	private partial void UpdateTemplateBackgroundImage(IDbTransaction? transaction, ulong id, string? backgroundImage);
	[ExecuteDbCommand("UPDATE \"Templates\" SET \"addr_to\"=@to WHERE id=@id")]
	private partial void UpdateTemplateTo(IDbTransaction? transaction, ulong id, string? to);
	[ExecuteDbCommand("UPDATE \"Templates\" SET \"addr_cc\"=@cc WHERE id=@id")]
	private partial void UpdateTemplateCc(IDbTransaction? transaction, ulong id, string? cc);
	[ExecuteDbCommand("UPDATE \"Templates\" SET \"addr_bcc\"=@bcc WHERE id=@id")]
	private partial void UpdateTemplateBcc(IDbTransaction? transaction, ulong id, string? bcc);
	[ExecuteDbCommand("UPDATE \"Templates\" SET \"version\"=@version WHERE id=@id")]
	private partial void UpdateTemplateVersion(IDbTransaction? transaction, ulong id, VersionId version);
	[ExecuteDbCommand("UPDATE \"Templates\" SET \"emSyncPayloadFormatVersion\"=@emSyncPayloadFormatVersion WHERE id=@id")]
	private partial void UpdateEmSyncPayloadFormatVersion(IDbTransaction? transaction, ulong id, int? emSyncPayloadFormatVersion);
	[ExecuteDbCommand("UPDATE \"Templates\" SET \"isModifiedOnClient\"=@isModifiedOnClient WHERE id=@id")]
	private partial void UpdateIsModifiedOnClient(IDbTransaction? transaction, ulong id, bool? isModifiedOnClient);
	[ExecuteDbCommand("UPDATE \"Templates\" SET \"dataSource\"=@dataSource WHERE id=@id")]
	private partial void UpdateTemplateDataSource(IDbTransaction? transaction, ulong id, DataSource dataSource);

	public override int HighestSupportedVersion => 9;

	/// <summary>
	/// Accepts at most 20 oids and needs items to have a slot for each; a slot stays null when its
	/// oid is neither cached nor found.
	/// </summary>
	public sealed override void FindByOids(IList<ulong> oids, ITemplateRepositoryItem?[] items)
	{
		ThrowIfDisposed();
		var count = oids.Count;
		if (count > 20 || items.Length < count)
			throw new NotSupportedException();
		bool findRest = false;
		lock (objectCache)
		{
			// First pass only under the cache lock; findRest records whether any slot missed.
			for (int i = 0; i < count; i++)
			{
				findRest |= !objectCache.TryGetValue(oids[i], out items[i]);
			}
		}
		if (findRest)
		{
			using (databaseLock.ReadLock())
			{
				// Rechecked because disposal may have happened while waiting for the lock.
				ThrowIfDisposed();
				lock (objectCache)
				{
					if (loadOidsCommand is null)
					{
						loadOidsCommand = databaseConnection.CreateCommand();
						loadOidsCommand.CommandText = "SELECT " +
							"\"id\", \"uniqueId\", \"name\", \"priority\", \"allowEdit\", \"subject\", \"fontFamily\", \"fontSize\", \"fontIsBold\", \"fontIsItalic\", \"textColor\", \"backgroundColor\", \"backgroundImage\", " +
							"\"addr_to\", \"addr_cc\", \"addr_bcc\", \"version\", \"emSyncPayloadFormatVersion\", \"isModifiedOnClient\", \"dataSource\" FROM " +
							indexTable + " WHERE id in (@id1, @id2, @id3, @id4, @id5, @id6, @id7, @id8, @id9, @id10, @id11, @id12, @id13, @id14, @id15, @id16, @id17, @id18, @id19, @id20)";
						for (int i = 1; i <= 20; i++)
							loadOidsCommand.AddParameter($"@id{i}", 0);
					}

					// Example: oids [5, 7, 9] with 7 cached gives @id1=5, @id2=9 and oidsToIndex
					// {5→0, 9→2}. If an oid appears twice and misses, only its last slot is
					// filled.
					oidsToIndex.Clear();
					int parameterCount = 0;
					for (int i = 0; i < count; i++)
					{
						if (items[i] is null)
						{
							// Checked again because another thread may have loaded the item
							// between the two locks.
							objectCache.TryGetValue(oids[i], out items[i]);
							if (items[i] is null)
							{
								loadOidsCommand.Parameters[parameterCount++].Value = oids[i];
								oidsToIndex[oids[i]] = i;
							}
						}
					}
					if (parameterCount > 0)
					{
						// The unused parameters of the fixed 20-slot IN list are set to -1.
						for (int i = parameterCount; i < 20; i++)
							loadOidsCommand.Parameters[i].Value = -1;
						// Cleared so the reused command runs without a transaction.
						loadOidsCommand.Transaction = null;
						using (var reader = loadOidsCommand.ExecuteReader())
						{
							while (reader.Read())
							{
								ulong oid = (ulong)reader.GetInt64(0);
								Guid uniqueId = reader.GetGuid(1);
								string name = reader.GetString(2);
								int priority = reader.GetInt32(3);
								bool allowEdit = reader.GetBoolean(4);
								string subject = reader.GetString(5);
								string? fontFamily = reader.GetString(6);
								int fontSize = reader.GetInt32(7);
								bool fontIsBold = reader.GetBoolean(8);
								bool fontIsItalic = reader.GetBoolean(9);
								int? textColor = reader.IsDBNull(10) ? default : reader.GetInt32(10);
								int? backgroundColor = reader.IsDBNull(11) ? default : reader.GetInt32(11);
								string? backgroundImage = reader.IsDBNull(12) ? default : reader.GetString(12);
								string? to = reader.IsDBNull(13) ? default : reader.GetString(13);
								string? cc = reader.IsDBNull(14) ? default : reader.GetString(14);
								string? bcc = reader.IsDBNull(15) ? default : reader.GetString(15);
								VersionId version = reader.GetVersionId(16);
								int? emSyncPayloadFormatVersion = reader.IsDBNull(17) ? default : reader.GetInt32(17);
								bool? isModifiedOnClient = reader.IsDBNull(18) ? default : reader.GetBoolean(18);
								// The final column is stored as an integer and cast to DataSource.
								var item = Load(oid, uniqueId, name, priority, allowEdit, subject, fontFamily, fontSize, fontIsBold, fontIsItalic,
									textColor, backgroundColor, backgroundImage, to, cc, bcc, version, emSyncPayloadFormatVersion, isModifiedOnClient, (DataSource)reader.GetInt32(19));
								// Rows come back in database order, so the map, not the row
								// position, picks the caller's slot.
								int itemIndex = oidsToIndex[item.Oid];
								items[itemIndex] = item;
								// Cached so the next lookup of this oid is served by the first
								// pass.
								objectCache[item.Oid] = item;
							}
						}
					}
				}
			}
		}
	}
}
