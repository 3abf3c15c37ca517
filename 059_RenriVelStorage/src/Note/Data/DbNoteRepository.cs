/*
 * Stores notes in SQLite on top of the base item repository. Each note spans a NoteItems metadata
 * row, a NoteIndex full-text row whose ROWID is the note id and which holds the title and
 * plain-text body, a NoteBody row with the HTML body, and an optional NoteContent blob with the
 * composed vNote bytes. Store writes these rows for a fresh primary key, Update rewrites only the
 * named properties inside a per-item transaction, and RemoveOids clears the side tables after the
 * base deletion. FindByOids answers from the shared object cache and loads misses in one
 * twenty-slot query through Load. Each SQL helper lazily creates, prepares and reuses one
 * SqliteCommand under its own lock, and OnDisposingGeneratedCode releases them all.
 */
using RenriVel.Collections;
using RenriVel.HtmlConversion;
using RenriVel.Storage.Data;
using RenriVel.Storage.Note.Query;
using RenriVel.Storage.Query;
using RenriVel.VObject;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Microsoft.Data.Sqlite;

namespace RenriVel.Storage.Note.Data
{
	/// <summary>
	/// Implements a note database.
	/// </summary>
	public class DbNoteRepository : RenriVel.Storage.Data.DbItemRepository<INoteRepositoryItem>
	{
		private global::Microsoft.Data.Sqlite.SqliteCommand loadOidsCommand;

		/// <summary>
		/// Initializes a new instance of the <see cref="DbNoteRepository"/> class.
		/// </summary>
		/// <param name="dataStore">The data store.</param>
		/// <param name="dbLocation">The database location.</param>
		/// <param name="singleFileDatabaseContext">The single file database context</param>
		public DbNoteRepository
		(
			RenriVel.Storage.Data.DataStore dataStore,
			string dbLocation,
			RenriVel.Storage.Data.SingleFileDatabaseContext singleFileDatabaseContext
		)
		: base
		(
			dataStore,
			dbLocation,
			"NoteCategoryNames",
			"NoteItems",
			singleFileDatabaseContext,
			["note_index", "note_data"],
			["folders"]
		)
		{
		}

		/// <summary>
		/// Builds an item from one NoteItems row, with the values passed in the column order of the
		/// FindByOids SELECT. It makes two more queries per note: base.LoadCategoryNames for the
		/// category set and LoadBody for the HTML body. FindByOids calls it while holding both the
		/// database read lock and the objectCache lock. The stored long flags are cast straight
		/// back to ItemFlags.
		/// </summary>
		private INoteRepositoryItem Load
		(
			ulong id,
			RenriVel.Storage.Data.UniqueId? uniqueId,
			RenriVel.Storage.Data.VersionId? versionId,
			ulong syncFlags,
			ulong folder,
			ulong syncFolder,
			long flags,
			string? itemUid,
			string title,
			string privacyClass,
			System.DateTime created,
			System.DateTime lastModified
		)
		{
			// Rows read from storage come back as the vNote-caching item type, while Store returns
			// a plain NoteRepositoryItem. OldFolderId is filled from the syncFolder column, which
			// is the same column that Add and the "syncFolder" update case write.
			return new NoteRepositoryItemWithvNoteCache(this, id)
			{
				FolderId = folder,
				Flags = (ItemFlags)flags,
				UniqueId = uniqueId,
				VersionId = versionId,
				SynchronizationFlags = syncFlags,
				OldFolderId = syncFolder,
				Title = title,
				PrivacyClass = privacyClass,
				Created = created,
				LastModified = lastModified,
				CategoryNames = new ImmutableValueSet<string>(base.LoadCategoryNames(id)),
				Uid = itemUid,
				Body = LoadBody(id)
			};
		}

		/// <summary>
		/// Joins every non-null NoteBody row for the id, in the order the reader returns them, into
		/// one string.
		/// </summary>
		private string LoadBody(ulong id)
		{
			var sb = new StringBuilder();
			// The using block is required because the returned reader keeps
			// __LoadNoteBodyCommand0Lock held until it is disposed. An undisposed reader would
			// block every later body load.
			using (var reader = LoadNoteBody(id))
			{
				// TryRead returns false once the rows run out, and the loop ends there.
				while (reader.TryRead(out var plainTextPart))
				{
					sb.Append(plainTextPart);
				}
			}
			// When no row matches, or every matching body is NULL (the query skips NULL bodies),
			// the result is an empty string rather than null.
			return sb.ToString();
		}

		/// <summary>
		/// Returns the stored vNote bytes for an oid under the database read lock. It returns null
		/// when the repository is disposed, when no NoteContent row exists, or when the content
		/// column is NULL.
		/// </summary>
		internal System.Byte[]? LoadContent(ulong oid)
		{
			using (this.databaseLock.ReadLock())
			{
				// The check sits inside the lock so that disposal cannot happen between the check
				// and the query.
				if (base.IsDisposed)
					return null;

				return LoadNoteContent(oid);
			}
		}


		/// <summary>
		/// Upserts the NoteContent blob under the database write lock: it tries an UPDATE first and
		/// inserts only when that did not report success. After disposal it does nothing and
		/// reports nothing.
		/// </summary>
		internal void UpdateOrStoreContent(ulong oid, System.Byte[] value)
		{
			// NotifyActivity runs before the write lock is taken, so it is called even when the
			// repository turns out to be disposed.
			NotifyActivity();

			using (this.databaseLock.WriteLock())
			{
				if (base.IsDisposed)
					return;

				// UpdateContent returns the ExecuteNonQuery row count wrapped in RowCount, and
				// that value is converted to bool here. On the first save for oid 7, no
				// NoteContent row exists, so the update touches 0 rows and AddContent inserts one.
				// On later saves the update succeeds and no insert follows.
				if (!(bool)UpdateContent(oid, value))
				{
					AddContent(oid, value);
				}
			}
		}

		/// <summary>
		/// Stores the note.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns>The stored note.</returns>
		protected override INoteRepositoryItem Store(INoteRepositoryItem item)
		{
			// A new primary key from the base class is used as the id in NoteItems, NoteIndex,
			// NoteBody, NoteContent and the category rows. Any id already on the incoming item is
			// not used.
			var noteId = base.GetPrimaryKey();

			// Inserts the NoteItems row and the NoteIndex row in one command. The index body is
			// the HTML body converted to plain text, so full-text matches see words and not
			// markup.
			Add
			(
				noteId,
				item.UniqueId,
				item.VersionId,
				item.SynchronizationFlags,
				item.FolderId,
				item.OldFolderId,
				item.Flags,
				item.Uid,
				item.Title,
				item.PrivacyClass,
				item.Created,
				item.LastModified,
				HtmlConversion.HtmlConversion.MakePlainTextFromHtml(item.Body, false)
			);

			// NoteBody keeps the body exactly as given (HTML). Only the index copy is converted.
			AddBody(noteId, item.Body);

			// vNote content is optional. When present, its composed text is encoded as UTF-8 and
			// upserted, and UpdateOrStoreContent takes the database write lock for that step.
			if (item.vNote != null)
			{
				UpdateOrStoreContent(noteId, System.Text.Encoding.UTF8.GetBytes(item.vNote.Compose()));
			}

			// Builds the stored category set from item.CategoryNames. It passes
			// base.StoreCategoryName for the new id as the per-name callback and compares names
			// with OrdinalIgnoreCase.
			var categoryNames = ImmutableValueSet<string>.From
			(
				item.CategoryNames,
				i => base.StoreCategoryName(noteId, i),
				System.StringComparer.OrdinalIgnoreCase
			);

			// The caller gets a new item object carrying the new id and the stored category set.
			// The input item is not modified.
			return new NoteRepositoryItem(noteId)
			{
				FolderId = item.FolderId,
				Flags = item.Flags,
				UniqueId = item.UniqueId,
				Uid = item.Uid,
				VersionId = item.VersionId,
				SynchronizationFlags = item.SynchronizationFlags,
				OldFolderId = item.OldFolderId,
				Title = item.Title,
				PrivacyClass = item.PrivacyClass,
				Created = item.Created,
				LastModified = item.LastModified,
				CategoryNames = categoryNames,
				Body = item.Body,
				vNote = item.vNote
			};
		}

		/// <summary>
		/// Updates the specified note.
		/// </summary>
		/// <param name="items">The items.</param>
		/// <param name="propertyNames">The property names.</param>
		protected override void Update(System.Collections.Generic.IEnumerable<INoteRepositoryItem> items, System.Collections.Generic.IEnumerable<string> propertyNames)
		{
			// Each item gets its own transaction, so items processed before a failure stay
			// committed.
			foreach (var item in items)
			{
				// If a property case throws, the exception leaves the using block before Commit,
				// and this item's transaction is disposed without being committed.
				using (var transaction = this.databaseConnection.BeginTransaction(true))
				{
					// Properties are applied in the order given, and a name listed twice is
					// written twice.
					foreach (var propertyName in propertyNames)
					switch (propertyName)
					{
						// "isDeleted" is accepted but writes nothing here, so it does not hit the
						// NotSupportedException in the default case.
						case "isDeleted":
							break;

						// Each column helper receives the item's transaction and reassigns it on
						// its cached command before executing.
						case "uniqueId":
							UpdateNoteUniqueId(transaction, item.Oid, item.UniqueId);
							break;

						case "versionId":
							UpdateNoteVersionId(transaction, item.Oid, item.VersionId);
							break;

						case "syncFlags":
							UpdateNoteSyncFlags(transaction, item.Oid, item.SynchronizationFlags);
							break;

						case "folder":
							UpdateNoteFolder(transaction, item.Oid, item.FolderId);
							break;

						case "syncFolder":
							UpdateNoteSyncFolder(transaction, item.Oid, item.OldFolderId);
							break;

						case "flags":
							// Flags are stored as their long value, which matches the cast that
							// Load applies when reading them back.
							UpdateNoteFlags(transaction, item.Oid, (long)item.Flags);
							break;

						// NoteItems.title keeps the raw title, while the NoteIndex title column
						// gets the plain-text conversion. Both writes use the same transaction.
						case "title":
							UpdateNoteTitle(transaction, item.Oid, item.Title);
							UpdateNoteIndexTitle(transaction, item.Oid, HtmlConversion.HtmlConversion.MakePlainTextFromHtml(item.Title, false));
							break;

						case "lastModified":
							UpdateNoteLastModified(transaction, item.Oid, item.LastModified);
							break;

						case "class":
							UpdateNotePrivacyClass(transaction, item.Oid, item.PrivacyClass);
							break;

						case "itemUid":
							UpdateNoteItemUniqueId(transaction, item.Oid, item.Uid);
							break;

						case "created":
							UpdateNoteCreated(transaction, item.Oid, item.Created);
							break;

						// CategoryNames must really be an ImmutableValueSet<string>, otherwise the
						// cast throws InvalidCastException. Commit receives a removal callback
						// (base.RemoveCategoryNames) and a per-name store callback bound to this
						// item's oid.
						case "categoryNames":
							((ImmutableValueSet<string>)item.CategoryNames).Commit
							(
								ids => base.RemoveCategoryNames(ids),
								value => base.StoreCategoryName(item.Oid, value)
							);
							break;

						// The body follows the same pattern as the title: HTML goes to NoteBody
						// and plain text to the NoteIndex body column, so full-text search stays
						// in step with edits.
						case "body":
							UpdateNoteBody(transaction, item.Oid, item.Body);
							UpdateNoteIndexBody(transaction, item.Oid, HtmlConversion.HtmlConversion.MakePlainTextFromHtml(item.Body, false));
							break;

						// Any property name without a case aborts the whole call with the name as
						// the message. Earlier items remain committed.
						default:
							throw new System.NotSupportedException(propertyName);
					}
					// Commits only after every listed property of this item has been written.
					transaction.Commit();
				}
			}
		}

		/// <summary>
		/// Processes item update.
		/// </summary>
		/// <param name="items">The items.</param>
		protected override void Invalidate(System.Collections.Generic.IEnumerable<INoteRepositoryItem> items)
		{
			// The base invalidation runs first, then every item is marked Modified. items is
			// enumerated twice, so it must be a collection that can be enumerated again.
			base.Invalidate(items);

			foreach (var item in items)
			{
				// The flag is OR-ed in, so the other bits of Flags are kept.
				item.Flags |= ItemFlags.Modified;
			}
		}

		/// <summary>
		/// Removes the oids.
		/// </summary>
		/// <param name="senderContext">The sender context.</param>
		/// <param name="oidList">The oid list.</param>
		protected override void RemoveOids(object senderContext, string oidList)
		{
			// The base class removes its own rows first, then this repository deletes the
			// note-specific side tables.
			base.RemoveOids(senderContext, oidList);

			using (IDbCommand command = this.databaseConnection.CreateCommand())
			{
				// oidList is placed directly into the SQL text as the contents of an IN list, for
				// example "3,5,9". The three statements share one command, and NoteIndex is
				// matched on ROWID because its rows are keyed by the note id.
				command.CommandText =
					"DELETE FROM NoteBody WHERE id IN (" + oidList + ")" +
					";DELETE FROM NoteContent WHERE id IN (" + oidList + ")" +
					";DELETE FROM NoteIndex WHERE ROWID IN (" + oidList + ")";
				// ExecuteScalar runs the batch, and its result is discarded.
				command.ExecuteScalar();
			}
		}

		/// <summary>
		/// Finds the callback.
		/// </summary>
		/// <param name="query">The query.</param>
		/// <param name="context">The database context.</param>
		/// <returns>The rewritten condition.</returns>
		protected override RewrittenCondition FindCallback(QueryCondition query, QueryContext context)
		{
			// Turns title and body queries into full-text subqueries on NoteIndex. Any other query
			// type is handed to the base class.
			if (query is TitleQuery titleQuery)
			{
				string value = titleQuery.Value;
				// Exact and starts-with matches call ProcessFulltext with (true, true), contains
				// and not-contains call it with (false, true), and any other match type throws
				// NotImplementedException.
				switch (titleQuery.Match)
				{
					case QueryMatchType.MatchExact:
					case QueryMatchType.MatchStartsWith:
						value = ProcessFulltext(value, true, true);
						break;

					case QueryMatchType.MatchContains:
					case QueryMatchType.MatchNotContains:
						value = ProcessFulltext(value, false, true);
						break;

					default:
						throw new NotImplementedException();
				}

				// When processing leaves nothing to search for, the condition becomes "1=1", which
				// matches every row.
				if (string.IsNullOrEmpty(value))
					return "1=1";

				// The MATCH term is restricted to the title column. Single quotes are doubled for
				// the SQL literal, so a processed value of it's becomes it''s.
				return string.Format
				(
					"\"id\" IN (SELECT \"ROWID\" FROM NoteIndex WHERE NoteIndex MATCH 'title:{0}')",
					value.Replace("'", "''")
				);
			}

			// Same translation as the title branch, except that the MATCH is restricted to the
			// body column of NoteIndex.
			if (query is BodyQuery bodyQuery)
			{
				string value = bodyQuery.Value;
				switch (bodyQuery.Match)
				{
					case QueryMatchType.MatchExact:
					case QueryMatchType.MatchStartsWith:
						value = ProcessFulltext(value, true, true);
						break;

					case QueryMatchType.MatchContains:
					case QueryMatchType.MatchNotContains:
						value = ProcessFulltext(value, false, true);
						break;

					default:
						throw new NotImplementedException();
				}

				// An empty processed body value likewise falls back to "1=1".
				if (string.IsNullOrEmpty(value))
					return "1=1";

				return string.Format
				(
					"\"id\" IN (SELECT \"ROWID\" FROM NoteIndex WHERE NoteIndex MATCH 'body:{0}')",
					value.Replace("'", "''")
				);
			}

			// Restricts the result to ids listed in the NonUploadedAndMarkedForDeleteItems
			// relation. The query carries no value.
			if (query is NonUploadedAndMarkedForDeleteQuery)
			{
				return "\"id\" IN (SELECT \"id\" FROM NonUploadedAndMarkedForDeleteItems)";
			}

			// Every other condition type is rewritten by the base repository.
			return base.FindCallback(query, context);
		}

		/// <summary>
		/// Gets the highest supported version.
		/// </summary>
		public override int HighestSupportedVersion => 4;

		/// <summary>
		/// Maps each oid that the batch query must load to its position in the caller's arrays. The
		/// capacity of 20 matches the batch limit, and the map is only used inside the objectCache
		/// lock because one instance is shared by all calls.
		/// </summary>
		private readonly System.Collections.Generic.Dictionary<ulong, int> oidsToIndex = new System.Collections.Generic.Dictionary<ulong, int>(20);

		/// <summary>
		/// Finds items in the store by item oids. All the requested items must fit into the destination array.
		/// </summary>
		/// <param name="oids">The oids.</param>
		/// <param name="items">The items.</param>
		public sealed override void FindByOids(System.Collections.Generic.IList<ulong> oids, INoteRepositoryItem[] items)
		{
			// Fills items[i] for each oids[i], first from the object cache and then from one
			// batched query. Slots whose oid has no row stay null.
			base.ThrowIfDisposed();

			int length = oids.Count;
			// The batch query has exactly twenty parameter slots, so larger requests are rejected.
			// A request for 21 oids throws before any lookup.
			if (length > 20 || items.Length < length)
				throw new System.NotSupportedException();

			// Despite its name, this flag becomes true as soon as at least one oid is missing from
			// the cache.
			bool noneIsCached = false;

			// The first pass reads the cache without the database lock, so fully cached requests
			// never touch the database.
			lock (base.objectCache)
			{
				for (int i = 0; i < length; i++)
				{
					noneIsCached |= !base.objectCache.TryGetValue(oids[i], out items[i]);
				}
			}

			// Only a request with at least one miss goes on to take the database read lock.
			if (noneIsCached)
			{
				using (this.databaseLock.ReadLock())
				{
					// Disposal is checked again because it may have happened while this call
					// waited for the read lock.
					base.ThrowIfDisposed();

					lock (base.objectCache)
					{
						// Created once. Parameters are added in order, so index 0 is @id1 and
						// index 19 is @id20.
						if (loadOidsCommand == null)
						{
							loadOidsCommand = this.databaseConnection.CreateCommand();
							loadOidsCommand.CommandText = "SELECT \"id\", \"uniqueId\", \"versionId\", \"syncFlags\", \"folder\", \"syncFolder\", \"flags\", \"itemUid\", \"title\", \"class\", \"created\", \"lastModified\" FROM " +
								indexTable + " WHERE id in (@id1, @id2, @id3, @id4, @id5, @id6, @id7, @id8, @id9, @id10, @id11, @id12, @id13, @id14, @id15, @id16, @id17, @id18, @id19, @id20)";

							for (int i = 1; i <= 20; i++)
							{
								loadOidsCommand.AddParameter($"@id{i}", 0);
							}
						}

						// The map is cleared so that entries from a previous batch cannot redirect
						// rows into wrong slots.
						this.oidsToIndex.Clear();
						int outputIndex = 0;
						for (int i = 0; i < length; i++)
						{
							// Only slots still empty after the first pass are considered.
							if (items[i] == null)
							{
								// The cache is checked again because another thread may have
								// loaded this oid between the two lock sections.
								base.objectCache.TryGetValue(oids[i], out items[i]);

								// Each remaining miss takes the next parameter slot. For oids [10,
								// 11, 12] with only 11 cached, @id1 gets 10, @id2 gets 12, and the
								// map becomes {10→0, 12→2}. For a duplicated oid the map keeps the
								// last position, so only that slot is filled.
								if (items[i] == null)
								{
									((IDataParameter)loadOidsCommand.Parameters[outputIndex++]).Value = oids[i];
									this.oidsToIndex[oids[i]] = i;
								}
							}
						}
						// When the second cache check found everything, no query runs.
						if (outputIndex > 0)
						{
							// Unused slots are set to -1 so that oids left over from an earlier
							// batch cannot return rows that are missing from oidsToIndex. Such a
							// row would throw KeyNotFoundException at the lookup below.
							for (int i = outputIndex; i < 20; i++)
							{
								((IDataParameter)loadOidsCommand.Parameters[i]).Value = -1;
							}

							// The command runs without an explicit transaction.
							loadOidsCommand.Transaction = null;
							using (var reader = loadOidsCommand.ExecuteReader())
							{
								while (reader.Read())
								{
									// Ordinals follow the SELECT list. Columns 10 and 11 hold tick
									// counts and are rebuilt as UTC DateTime values, and column 7
									// (itemUid) may be NULL.
									var newItem = Load
									(
										(ulong)reader.GetInt64(0),
										reader.GetUniqueId(1),
										reader.GetVersionId(2),
										(ulong)reader.GetInt64(3),
										(ulong)reader.GetInt64(4),
										(ulong)reader.GetInt64(5),
										reader.GetInt64(6),
										reader.IsDBNull(7) ? null : reader.GetString(7),
										reader.GetString(8),
										reader.GetString(9),
										new System.DateTime(reader.GetInt64(10), System.DateTimeKind.Utc),
										new System.DateTime(reader.GetInt64(11), System.DateTimeKind.Utc)
									);

									// The loaded row is mapped back to the caller's slot through
									// its oid, because rows can come back in any order.
									int index = this.oidsToIndex[newItem.Oid];
									items[index] = newItem;
									// Caching the item lets later FindByOids calls for this oid
									// return without a query.
									base.objectCache[newItem.Oid] = newItem;
								}
							}
						}
					}
				}
			}
		}

		#region Generated Code (do not modify the next line)

		/// <summary>
		/// Each SQL helper below follows the same pattern: a private Lock serializes use of one
		/// lazily created, prepared command. The command's parameters are overwritten on every
		/// call, so concurrent callers must not share it unlocked.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Threading.Lock __UpdateNoteUniqueIdCommand0Lock = new System.Threading.Lock();

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private global::Microsoft.Data.Sqlite.SqliteCommand __UpdateNoteUniqueIdCommand0;
		/// <summary>
		/// Sets the uniqueId column of one NoteItems row within the caller's transaction. A null
		/// uniqueId is written as DBNull.
		/// </summary>
		[ExecuteDbCommand("UPDATE \"NoteItems\" SET \"uniqueId\"=@uniqueId WHERE id=@id")]
		private void UpdateNoteUniqueId(global::System.Data.IDbTransaction transaction, ulong id, global::RenriVel.Storage.Data.UniqueId uniqueId)
		{
			using (__UpdateNoteUniqueIdCommand0Lock.EnterScope())
			{
				// On reuse, parameters are assigned by position. Index 0 must stay @id and index 1
				// the value, matching the order in which they are added below.
				if (__UpdateNoteUniqueIdCommand0 != null)
				{
					// The transaction is reassigned on every call because each Update item opens
					// its own transaction.
					__UpdateNoteUniqueIdCommand0.Transaction = (global::Microsoft.Data.Sqlite.SqliteTransaction)transaction;
					__UpdateNoteUniqueIdCommand0.Parameters[0].Value = (object)id;
					__UpdateNoteUniqueIdCommand0.Parameters[1].Value = (object?)uniqueId?.Value ?? global::System.DBNull.Value;
				}
				else
				{
					var cmd = this.databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"NoteItems\" SET \"uniqueId\"=@uniqueId WHERE id=@id";

					cmd.Transaction = (global::Microsoft.Data.Sqlite.SqliteTransaction)transaction;

					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@id", (object)id)
					{
						IsNullable = false
					});
					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@uniqueId", (object?)uniqueId?.Value ?? global::System.DBNull.Value)
					{
						IsNullable = true
					});

					// The command is prepared once and kept in the field, so later calls only
					// rebind values.
					cmd.Prepare();

					__UpdateNoteUniqueIdCommand0 = cmd;
				}

				__UpdateNoteUniqueIdCommand0.ExecuteNonQuery();
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Threading.Lock __UpdateNoteVersionIdCommand0Lock = new System.Threading.Lock();

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private global::Microsoft.Data.Sqlite.SqliteCommand __UpdateNoteVersionIdCommand0;
		/// <summary>
		/// Same pattern for versionId, again writing DBNull when the value is null.
		/// </summary>
		[ExecuteDbCommand("UPDATE \"NoteItems\" SET \"versionId\"=@versionId WHERE id=@id")]
		private void UpdateNoteVersionId(global::System.Data.IDbTransaction transaction, ulong id, global::RenriVel.Storage.Data.VersionId versionId)
		{
			using (__UpdateNoteVersionIdCommand0Lock.EnterScope())
			{
				if (__UpdateNoteVersionIdCommand0 != null)
				{
					__UpdateNoteVersionIdCommand0.Transaction = (global::Microsoft.Data.Sqlite.SqliteTransaction)transaction;
					__UpdateNoteVersionIdCommand0.Parameters[0].Value = (object)id;
					__UpdateNoteVersionIdCommand0.Parameters[1].Value = (object?)versionId?.Value ?? global::System.DBNull.Value;
				}
				else
				{
					var cmd = this.databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"NoteItems\" SET \"versionId\"=@versionId WHERE id=@id";

					cmd.Transaction = (global::Microsoft.Data.Sqlite.SqliteTransaction)transaction;

					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@id", (object)id)
					{
						IsNullable = false
					});
					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@versionId", (object?)versionId?.Value ?? global::System.DBNull.Value)
					{
						IsNullable = true
					});

					cmd.Prepare();

					__UpdateNoteVersionIdCommand0 = cmd;
				}

				__UpdateNoteVersionIdCommand0.ExecuteNonQuery();
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Threading.Lock __UpdateNoteSyncFlagsCommand0Lock = new System.Threading.Lock();

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private global::Microsoft.Data.Sqlite.SqliteCommand __UpdateNoteSyncFlagsCommand0;
		/// <summary>
		/// Writes syncFlags as a non-null value.
		/// </summary>
		[ExecuteDbCommand("UPDATE \"NoteItems\" SET \"syncFlags\"=@syncFlags WHERE id=@id")]
		private void UpdateNoteSyncFlags(global::System.Data.IDbTransaction transaction, ulong id, ulong syncFlags)
		{
			using (__UpdateNoteSyncFlagsCommand0Lock.EnterScope())
			{
				if (__UpdateNoteSyncFlagsCommand0 != null)
				{
					__UpdateNoteSyncFlagsCommand0.Transaction = (global::Microsoft.Data.Sqlite.SqliteTransaction)transaction;
					__UpdateNoteSyncFlagsCommand0.Parameters[0].Value = (object)id;
					__UpdateNoteSyncFlagsCommand0.Parameters[1].Value = (object)syncFlags;
				}
				else
				{
					var cmd = this.databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"NoteItems\" SET \"syncFlags\"=@syncFlags WHERE id=@id";

					cmd.Transaction = (global::Microsoft.Data.Sqlite.SqliteTransaction)transaction;

					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@id", (object)id)
					{
						IsNullable = false
					});
					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@syncFlags", (object)syncFlags)
					{
						IsNullable = false
					});

					cmd.Prepare();

					__UpdateNoteSyncFlagsCommand0 = cmd;
				}

				__UpdateNoteSyncFlagsCommand0.ExecuteNonQuery();
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Threading.Lock __UpdateNoteFolderCommand0Lock = new System.Threading.Lock();

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private global::Microsoft.Data.Sqlite.SqliteCommand __UpdateNoteFolderCommand0;
		/// <summary>
		/// Writes the folder id, which Load reads back as FolderId.
		/// </summary>
		[ExecuteDbCommand("UPDATE \"NoteItems\" SET \"folder\"=@folder WHERE id=@id")]
		private void UpdateNoteFolder(global::System.Data.IDbTransaction transaction, ulong id, ulong folder)
		{
			using (__UpdateNoteFolderCommand0Lock.EnterScope())
			{
				if (__UpdateNoteFolderCommand0 != null)
				{
					__UpdateNoteFolderCommand0.Transaction = (global::Microsoft.Data.Sqlite.SqliteTransaction)transaction;
					__UpdateNoteFolderCommand0.Parameters[0].Value = (object)id;
					__UpdateNoteFolderCommand0.Parameters[1].Value = (object)folder;
				}
				else
				{
					var cmd = this.databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"NoteItems\" SET \"folder\"=@folder WHERE id=@id";

					cmd.Transaction = (global::Microsoft.Data.Sqlite.SqliteTransaction)transaction;

					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@id", (object)id)
					{
						IsNullable = false
					});
					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@folder", (object)folder)
					{
						IsNullable = false
					});

					cmd.Prepare();

					__UpdateNoteFolderCommand0 = cmd;
				}

				__UpdateNoteFolderCommand0.ExecuteNonQuery();
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Threading.Lock __UpdateNoteSyncFolderCommand0Lock = new System.Threading.Lock();

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private global::Microsoft.Data.Sqlite.SqliteCommand __UpdateNoteSyncFolderCommand0;
		/// <summary>
		/// Writes the syncFolder column, which holds OldFolderId.
		/// </summary>
		[ExecuteDbCommand("UPDATE \"NoteItems\" SET \"syncFolder\"=@syncFolder WHERE id=@id")]
		private void UpdateNoteSyncFolder(global::System.Data.IDbTransaction transaction, ulong id, ulong syncFolder)
		{
			using (__UpdateNoteSyncFolderCommand0Lock.EnterScope())
			{
				if (__UpdateNoteSyncFolderCommand0 != null)
				{
					__UpdateNoteSyncFolderCommand0.Transaction = (global::Microsoft.Data.Sqlite.SqliteTransaction)transaction;
					__UpdateNoteSyncFolderCommand0.Parameters[0].Value = (object)id;
					__UpdateNoteSyncFolderCommand0.Parameters[1].Value = (object)syncFolder;
				}
				else
				{
					var cmd = this.databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"NoteItems\" SET \"syncFolder\"=@syncFolder WHERE id=@id";

					cmd.Transaction = (global::Microsoft.Data.Sqlite.SqliteTransaction)transaction;

					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@id", (object)id)
					{
						IsNullable = false
					});
					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@syncFolder", (object)syncFolder)
					{
						IsNullable = false
					});

					cmd.Prepare();

					__UpdateNoteSyncFolderCommand0 = cmd;
				}

				__UpdateNoteSyncFolderCommand0.ExecuteNonQuery();
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Threading.Lock __UpdateNoteFlagsCommand0Lock = new System.Threading.Lock();

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private global::Microsoft.Data.Sqlite.SqliteCommand __UpdateNoteFlagsCommand0;
		/// <summary>
		/// Receives the flags already cast to long by Update.
		/// </summary>
		[ExecuteDbCommand("UPDATE \"NoteItems\" SET \"flags\"=@flags WHERE id=@id")]
		private void UpdateNoteFlags(global::System.Data.IDbTransaction transaction, ulong id, long flags)
		{
			using (__UpdateNoteFlagsCommand0Lock.EnterScope())
			{
				if (__UpdateNoteFlagsCommand0 != null)
				{
					__UpdateNoteFlagsCommand0.Transaction = (global::Microsoft.Data.Sqlite.SqliteTransaction)transaction;
					__UpdateNoteFlagsCommand0.Parameters[0].Value = (object)id;
					__UpdateNoteFlagsCommand0.Parameters[1].Value = (object)flags;
				}
				else
				{
					var cmd = this.databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"NoteItems\" SET \"flags\"=@flags WHERE id=@id";

					cmd.Transaction = (global::Microsoft.Data.Sqlite.SqliteTransaction)transaction;

					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@id", (object)id)
					{
						IsNullable = false
					});
					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@flags", (object)flags)
					{
						IsNullable = false
					});

					cmd.Prepare();

					__UpdateNoteFlagsCommand0 = cmd;
				}

				__UpdateNoteFlagsCommand0.ExecuteNonQuery();
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Threading.Lock __UpdateNoteTitleCommand0Lock = new System.Threading.Lock();

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private global::Microsoft.Data.Sqlite.SqliteCommand __UpdateNoteTitleCommand0;
		/// <summary>
		/// Writes the raw title into NoteItems, with null stored as DBNull.
		/// </summary>
		[ExecuteDbCommand("UPDATE \"NoteItems\" SET \"title\"=@title WHERE id=@id")]
		private void UpdateNoteTitle(global::System.Data.IDbTransaction transaction, ulong id, string title)
		{
			using (__UpdateNoteTitleCommand0Lock.EnterScope())
			{
				if (__UpdateNoteTitleCommand0 != null)
				{
					__UpdateNoteTitleCommand0.Transaction = (global::Microsoft.Data.Sqlite.SqliteTransaction)transaction;
					__UpdateNoteTitleCommand0.Parameters[0].Value = (object)id;
					__UpdateNoteTitleCommand0.Parameters[1].Value = (object?)title ?? global::System.DBNull.Value;
				}
				else
				{
					var cmd = this.databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"NoteItems\" SET \"title\"=@title WHERE id=@id";

					cmd.Transaction = (global::Microsoft.Data.Sqlite.SqliteTransaction)transaction;

					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@id", (object)id)
					{
						IsNullable = false
					});
					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@title", (object?)title ?? global::System.DBNull.Value)
					{
						IsNullable = true
					});

					cmd.Prepare();

					__UpdateNoteTitleCommand0 = cmd;
				}

				__UpdateNoteTitleCommand0.ExecuteNonQuery();
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Threading.Lock __UpdateNoteIndexTitleCommand0Lock = new System.Threading.Lock();

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private global::Microsoft.Data.Sqlite.SqliteCommand __UpdateNoteIndexTitleCommand0;
		/// <summary>
		/// Updates the full-text row whose ROWID equals the note id. The title is bound without
		/// null handling, because the caller passes the converted plain text.
		/// </summary>
		[ExecuteDbCommand("UPDATE \"NoteIndex\" SET \"Title\"=@title WHERE ROWID=@id")]
		private void UpdateNoteIndexTitle(global::System.Data.IDbTransaction transaction, ulong id, string title)
		{
			using (__UpdateNoteIndexTitleCommand0Lock.EnterScope())
			{
				if (__UpdateNoteIndexTitleCommand0 != null)
				{
					__UpdateNoteIndexTitleCommand0.Transaction = (global::Microsoft.Data.Sqlite.SqliteTransaction)transaction;
					__UpdateNoteIndexTitleCommand0.Parameters[0].Value = (object)id;
					__UpdateNoteIndexTitleCommand0.Parameters[1].Value = (object)title;
				}
				else
				{
					var cmd = this.databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"NoteIndex\" SET \"Title\"=@title WHERE ROWID=@id";

					cmd.Transaction = (global::Microsoft.Data.Sqlite.SqliteTransaction)transaction;

					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@id", (object)id)
					{
						IsNullable = false
					});
					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@title", (object)title)
					{
						IsNullable = false
					});

					cmd.Prepare();

					__UpdateNoteIndexTitleCommand0 = cmd;
				}

				__UpdateNoteIndexTitleCommand0.ExecuteNonQuery();
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Threading.Lock __UpdateNoteLastModifiedCommand0Lock = new System.Threading.Lock();

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private global::Microsoft.Data.Sqlite.SqliteCommand __UpdateNoteLastModifiedCommand0;
		/// <summary>
		/// Stores the DateTime as its Ticks count, without its Kind. Load rebuilds it as UTC, so a
		/// local time written here would be read back with the same ticks but marked UTC.
		/// </summary>
		[ExecuteDbCommand("UPDATE \"NoteItems\" SET \"lastModified\"=@lastModified WHERE id=@id")]
		private void UpdateNoteLastModified(global::System.Data.IDbTransaction transaction, ulong id, global::System.DateTime lastModified)
		{
			using (__UpdateNoteLastModifiedCommand0Lock.EnterScope())
			{
				if (__UpdateNoteLastModifiedCommand0 != null)
				{
					__UpdateNoteLastModifiedCommand0.Transaction = (global::Microsoft.Data.Sqlite.SqliteTransaction)transaction;
					__UpdateNoteLastModifiedCommand0.Parameters[0].Value = (object)id;
					__UpdateNoteLastModifiedCommand0.Parameters[1].Value = (object)lastModified.Ticks;
				}
				else
				{
					var cmd = this.databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"NoteItems\" SET \"lastModified\"=@lastModified WHERE id=@id";

					cmd.Transaction = (global::Microsoft.Data.Sqlite.SqliteTransaction)transaction;

					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@id", (object)id)
					{
						IsNullable = false
					});
					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@lastModified", (object)lastModified.Ticks)
					{
						IsNullable = false
					});

					cmd.Prepare();

					__UpdateNoteLastModifiedCommand0 = cmd;
				}

				__UpdateNoteLastModifiedCommand0.ExecuteNonQuery();
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Threading.Lock __UpdateNotePrivacyClassCommand0Lock = new System.Threading.Lock();

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private global::Microsoft.Data.Sqlite.SqliteCommand __UpdateNotePrivacyClassCommand0;
		[ExecuteDbCommand("UPDATE \"NoteItems\" SET \"class\"=@class WHERE id=@id")]
		private void UpdateNotePrivacyClass(global::System.Data.IDbTransaction transaction, ulong id, string @class)
		{
			using (__UpdateNotePrivacyClassCommand0Lock.EnterScope())
			{
				if (__UpdateNotePrivacyClassCommand0 != null)
				{
					__UpdateNotePrivacyClassCommand0.Transaction = (global::Microsoft.Data.Sqlite.SqliteTransaction)transaction;
					__UpdateNotePrivacyClassCommand0.Parameters[0].Value = (object)id;
					__UpdateNotePrivacyClassCommand0.Parameters[1].Value = (object?)@class ?? global::System.DBNull.Value;
				}
				else
				{
					var cmd = this.databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"NoteItems\" SET \"class\"=@class WHERE id=@id";

					cmd.Transaction = (global::Microsoft.Data.Sqlite.SqliteTransaction)transaction;

					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@id", (object)id)
					{
						IsNullable = false
					});
					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@class", (object?)@class ?? global::System.DBNull.Value)
					{
						IsNullable = true
					});

					cmd.Prepare();

					__UpdateNotePrivacyClassCommand0 = cmd;
				}

				__UpdateNotePrivacyClassCommand0.ExecuteNonQuery();
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Threading.Lock __UpdateNoteItemUniqueIdCommand0Lock = new System.Threading.Lock();

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private global::Microsoft.Data.Sqlite.SqliteCommand __UpdateNoteItemUniqueIdCommand0;
		/// <summary>
		/// Writes the itemUid column, which Load reads as Uid and which may be NULL.
		/// </summary>
		[ExecuteDbCommand("UPDATE \"NoteItems\" SET \"itemUid\"=@itemUid WHERE id=@id")]
		private void UpdateNoteItemUniqueId(global::System.Data.IDbTransaction transaction, ulong id, string itemUid)
		{
			using (__UpdateNoteItemUniqueIdCommand0Lock.EnterScope())
			{
				if (__UpdateNoteItemUniqueIdCommand0 != null)
				{
					__UpdateNoteItemUniqueIdCommand0.Transaction = (global::Microsoft.Data.Sqlite.SqliteTransaction)transaction;
					__UpdateNoteItemUniqueIdCommand0.Parameters[0].Value = (object)id;
					__UpdateNoteItemUniqueIdCommand0.Parameters[1].Value = (object?)itemUid ?? global::System.DBNull.Value;
				}
				else
				{
					var cmd = this.databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"NoteItems\" SET \"itemUid\"=@itemUid WHERE id=@id";

					cmd.Transaction = (global::Microsoft.Data.Sqlite.SqliteTransaction)transaction;

					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@id", (object)id)
					{
						IsNullable = false
					});
					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@itemUid", (object?)itemUid ?? global::System.DBNull.Value)
					{
						IsNullable = true
					});

					cmd.Prepare();

					__UpdateNoteItemUniqueIdCommand0 = cmd;
				}

				__UpdateNoteItemUniqueIdCommand0.ExecuteNonQuery();
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Threading.Lock __UpdateNoteCreatedCommand0Lock = new System.Threading.Lock();

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private global::Microsoft.Data.Sqlite.SqliteCommand __UpdateNoteCreatedCommand0;
		/// <summary>
		/// Like lastModified, the creation time is stored as ticks.
		/// </summary>
		[ExecuteDbCommand("UPDATE \"NoteItems\" SET \"created\"=@created WHERE id=@id")]
		private void UpdateNoteCreated(global::System.Data.IDbTransaction transaction, ulong id, global::System.DateTime created)
		{
			using (__UpdateNoteCreatedCommand0Lock.EnterScope())
			{
				if (__UpdateNoteCreatedCommand0 != null)
				{
					__UpdateNoteCreatedCommand0.Transaction = (global::Microsoft.Data.Sqlite.SqliteTransaction)transaction;
					__UpdateNoteCreatedCommand0.Parameters[0].Value = (object)id;
					__UpdateNoteCreatedCommand0.Parameters[1].Value = (object)created.Ticks;
				}
				else
				{
					var cmd = this.databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"NoteItems\" SET \"created\"=@created WHERE id=@id";

					cmd.Transaction = (global::Microsoft.Data.Sqlite.SqliteTransaction)transaction;

					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@id", (object)id)
					{
						IsNullable = false
					});
					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@created", (object)created.Ticks)
					{
						IsNullable = false
					});

					cmd.Prepare();

					__UpdateNoteCreatedCommand0 = cmd;
				}

				__UpdateNoteCreatedCommand0.ExecuteNonQuery();
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Threading.Lock __UpdateNoteBodyCommand0Lock = new System.Threading.Lock();

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private global::Microsoft.Data.Sqlite.SqliteCommand __UpdateNoteBodyCommand0;
		/// <summary>
		/// Rewrites the stored HTML body. Notes with no NoteBody row are not affected, because
		/// UPDATE matches nothing for them.
		/// </summary>
		[ExecuteDbCommand("UPDATE NoteBody SET \"body\"=@body WHERE id = @id")]
		private void UpdateNoteBody(global::System.Data.IDbTransaction transaction, ulong id, string body)
		{
			using (__UpdateNoteBodyCommand0Lock.EnterScope())
			{
				if (__UpdateNoteBodyCommand0 != null)
				{
					__UpdateNoteBodyCommand0.Transaction = (global::Microsoft.Data.Sqlite.SqliteTransaction)transaction;
					__UpdateNoteBodyCommand0.Parameters[0].Value = (object)id;
					__UpdateNoteBodyCommand0.Parameters[1].Value = (object?)body ?? global::System.DBNull.Value;
				}
				else
				{
					var cmd = this.databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE NoteBody SET \"body\"=@body WHERE id = @id";

					cmd.Transaction = (global::Microsoft.Data.Sqlite.SqliteTransaction)transaction;

					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@id", (object)id)
					{
						IsNullable = false
					});
					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@body", (object?)body ?? global::System.DBNull.Value)
					{
						IsNullable = true
					});

					cmd.Prepare();

					__UpdateNoteBodyCommand0 = cmd;
				}

				__UpdateNoteBodyCommand0.ExecuteNonQuery();
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Threading.Lock __UpdateNoteIndexBodyCommand0Lock = new System.Threading.Lock();

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private global::Microsoft.Data.Sqlite.SqliteCommand __UpdateNoteIndexBodyCommand0;
		/// <summary>
		/// Rewrites the plain-text body in the full-text row keyed by ROWID. The value is bound as
		/// non-null.
		/// </summary>
		[ExecuteDbCommand("UPDATE \"NoteIndex\" SET \"body\"=@body WHERE ROWID=@id")]
		private void UpdateNoteIndexBody(global::System.Data.IDbTransaction transaction, ulong id, string body)
		{
			using (__UpdateNoteIndexBodyCommand0Lock.EnterScope())
			{
				if (__UpdateNoteIndexBodyCommand0 != null)
				{
					__UpdateNoteIndexBodyCommand0.Transaction = (global::Microsoft.Data.Sqlite.SqliteTransaction)transaction;
					__UpdateNoteIndexBodyCommand0.Parameters[0].Value = (object)id;
					__UpdateNoteIndexBodyCommand0.Parameters[1].Value = (object)body;
				}
				else
				{
					var cmd = this.databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE \"NoteIndex\" SET \"body\"=@body WHERE ROWID=@id";

					cmd.Transaction = (global::Microsoft.Data.Sqlite.SqliteTransaction)transaction;

					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@id", (object)id)
					{
						IsNullable = false
					});
					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@body", (object)body)
					{
						IsNullable = false
					});

					cmd.Prepare();

					__UpdateNoteIndexBodyCommand0 = cmd;
				}

				__UpdateNoteIndexBodyCommand0.ExecuteNonQuery();
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Threading.Lock __AddCommand0Lock = new System.Threading.Lock();

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private global::Microsoft.Data.Sqlite.SqliteCommand __AddCommand0;
		[ExecuteDbCommand(@"INSERT INTO NoteItems (""id"", ""uniqueId"", ""versionId"",
	""syncFlags"", ""folder"",
	""syncFolder"", ""flags"",
	""itemUid"", ""title"",
	""class"", ""created"",
	""lastModified"") VALUES
	(@id, @uniqueId, @versionId, @syncFlags, @folder, @syncFolder, @flags, @itemUid, @title, @class, @created, @lastModified);
INSERT INTO NoteIndex(""ROWID"", ""title"",
	""body"") VALUES(@id, @title, @bodyPlain);")]
		private void Add(ulong id, global::RenriVel.Storage.Data.UniqueId uniqueId, global::RenriVel.Storage.Data.VersionId versionId, ulong syncFlags, ulong folder, ulong syncFolder, ItemFlags flags, string itemUid, string title, string @class, global::System.DateTime created, global::System.DateTime lastModified, string bodyPlain)
		{
			using (__AddCommand0Lock.EnterScope())
			{
				if (__AddCommand0 != null)
				{
					// Parameter positions 0 to 12 follow the order in which the parameters are
					// added below, so the two lists must change together.
					__AddCommand0.Parameters[0].Value = (object)id;
					__AddCommand0.Parameters[1].Value = (object?)uniqueId?.Value ?? global::System.DBNull.Value;
					__AddCommand0.Parameters[2].Value = (object?)versionId?.Value ?? global::System.DBNull.Value;
					__AddCommand0.Parameters[3].Value = (object)syncFlags;
					__AddCommand0.Parameters[4].Value = (object)folder;
					__AddCommand0.Parameters[5].Value = (object)syncFolder;
					// ItemFlags is bound as its long value, matching UpdateNoteFlags and the cast
					// back in Load.
					__AddCommand0.Parameters[6].Value = (object)(long)flags;
					__AddCommand0.Parameters[7].Value = (object?)itemUid ?? global::System.DBNull.Value;
					__AddCommand0.Parameters[8].Value = (object?)title ?? global::System.DBNull.Value;
					__AddCommand0.Parameters[9].Value = (object?)@class ?? global::System.DBNull.Value;
					__AddCommand0.Parameters[10].Value = (object)created.Ticks;
					__AddCommand0.Parameters[11].Value = (object)lastModified.Ticks;
					__AddCommand0.Parameters[12].Value = (object)bodyPlain;
				}
				else
				{
					var cmd = this.databaseConnection.CreateCommand();
					cmd.CommandText = @"INSERT INTO NoteItems (""id"", ""uniqueId"", ""versionId"",
	""syncFlags"", ""folder"",
	""syncFolder"", ""flags"",
	""itemUid"", ""title"",
	""class"", ""created"",
	""lastModified"") VALUES
	(@id, @uniqueId, @versionId, @syncFlags, @folder, @syncFolder, @flags, @itemUid, @title, @class, @created, @lastModified);
INSERT INTO NoteIndex(""ROWID"", ""title"",
	""body"") VALUES(@id, @title, @bodyPlain);";

					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@id", (object)id)
					{
						IsNullable = false
					});
					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@uniqueId", (object?)uniqueId?.Value ?? global::System.DBNull.Value)
					{
						IsNullable = true
					});
					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@versionId", (object?)versionId?.Value ?? global::System.DBNull.Value)
					{
						IsNullable = true
					});
					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@syncFlags", (object)syncFlags)
					{
						IsNullable = false
					});
					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@folder", (object)folder)
					{
						IsNullable = false
					});
					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@syncFolder", (object)syncFolder)
					{
						IsNullable = false
					});
					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@flags", (object)(long)flags)
					{
						IsNullable = false
					});
					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@itemUid", (object?)itemUid ?? global::System.DBNull.Value)
					{
						IsNullable = true
					});
					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@title", (object?)title ?? global::System.DBNull.Value)
					{
						IsNullable = true
					});
					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@class", (object?)@class ?? global::System.DBNull.Value)
					{
						IsNullable = true
					});
					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@created", (object)created.Ticks)
					{
						IsNullable = false
					});
					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@lastModified", (object)lastModified.Ticks)
					{
						IsNullable = false
					});
					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@bodyPlain", (object)bodyPlain)
					{
						IsNullable = false
					});

					// Insert commands run with no transaction assigned. Store therefore writes
					// these rows outside any Update-style transaction.
					cmd.Transaction = null;

					cmd.Prepare();

					__AddCommand0 = cmd;
				}

				__AddCommand0.ExecuteNonQuery();
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Threading.Lock __LoadNoteBodyCommand0Lock = new System.Threading.Lock();

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private global::Microsoft.Data.Sqlite.SqliteCommand __LoadNoteBodyCommand0;
		/// <summary>
		/// Returns a reader over the body rows and leaves the command lock held. The returned
		/// reader releases the lock in Dispose, so every caller must dispose it.
		/// </summary>
		[ExecuteDbCommand("SELECT body FROM NoteBody WHERE id = @id AND body IS NOT NULL")]
		private global::RenriVel.Storage.Data.ITypedDataReader<string> LoadNoteBody(ulong id)
		{
			// Enter is used instead of a lock scope because the lock has to outlive this method
			// while the reader is in use.
			__LoadNoteBodyCommand0Lock.Enter();
			try
			{
				if (__LoadNoteBodyCommand0 != null)
				{
					__LoadNoteBodyCommand0.Parameters[0].Value = (object)id;
				}
				else
				{
					var cmd = this.databaseConnection.CreateCommand();
					cmd.CommandText = "SELECT body FROM NoteBody WHERE id = @id AND body IS NOT NULL";

					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@id", (object)id)
					{
						IsNullable = false
					});

					cmd.Transaction = null;

					cmd.Prepare();

					__LoadNoteBodyCommand0 = cmd;
				}

				var reader = __LoadNoteBodyCommand0.ExecuteReader();
				// Ownership of the held lock passes to the typed reader here.
				return new LoadNoteBodyTypedReader0(reader, __LoadNoteBodyCommand0Lock);
			}
			catch
			{
				// When creating or executing the command fails, no reader exists to release the
				// lock, so it is released here before rethrowing.
				__LoadNoteBodyCommand0Lock.Exit();
				throw;
			}
		}

		/// <summary>
		/// Typed view over the body reader. It owns the body command lock from LoadNoteBody until
		/// it is disposed.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private class LoadNoteBodyTypedReader0 : global::RenriVel.Storage.Data.ITypedDataReader<string>
		{
			public LoadNoteBodyTypedReader0(global::System.Data.IDataReader reader, System.Threading.Lock @lock)
			{
				this.reader = reader;
				this.@lock = @lock;
			}

			/// <summary>
			/// Returns column 0 as a string for each row. At the end it sets row to null and
			/// returns false.
			/// </summary>
			public bool TryRead([global::System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out string row)
			{
				if (this.reader.Read())
				{
					row = this.reader.GetString(0);
					return true;
				}
				row = null;
				return false;
			}

			/// <summary>
			/// The finalizer runs the same Dispose path for a reader that was never disposed.
			/// </summary>
			~LoadNoteBodyTypedReader0()
			{
				Dispose();
			}

			/// <summary>
			/// The inner reader is disposed on every call, but the disposed flag makes the lock be
			/// exited only once, even when Dispose is called twice.
			/// </summary>
			public void Dispose()
			{
				this.reader.Dispose();
				if (!this.disposed)
				{
					this.disposed = true;
					this.@lock.Exit();
				}
				global::System.GC.SuppressFinalize(this);
			}

			/// <summary>
			/// Moves the wrapped reader to its next result set.
			/// </summary>
			public bool NextResult()
			{
				return this.reader.NextResult();
			}

			private global::System.Data.IDataReader reader;
			private System.Threading.Lock @lock;

			private bool disposed = false;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Threading.Lock __AddBodyCommand0Lock = new System.Threading.Lock();

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private global::Microsoft.Data.Sqlite.SqliteCommand __AddBodyCommand0;
		/// <summary>
		/// Inserts the HTML body as given, with null stored as DBNull, outside any transaction.
		/// </summary>
		[ExecuteDbCommand("INSERT INTO NoteBody(\"id\", \"body\") VALUES (@id, @body)")]
		private void AddBody(ulong id, string body)
		{
			using (__AddBodyCommand0Lock.EnterScope())
			{
				if (__AddBodyCommand0 != null)
				{
					__AddBodyCommand0.Parameters[0].Value = (object)id;
					__AddBodyCommand0.Parameters[1].Value = (object?)body ?? global::System.DBNull.Value;
				}
				else
				{
					var cmd = this.databaseConnection.CreateCommand();
					cmd.CommandText = "INSERT INTO NoteBody(\"id\", \"body\") VALUES (@id, @body)";

					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@id", (object)id)
					{
						IsNullable = false
					});
					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@body", (object?)body ?? global::System.DBNull.Value)
					{
						IsNullable = true
					});

					cmd.Transaction = null;

					cmd.Prepare();

					__AddBodyCommand0 = cmd;
				}

				__AddBodyCommand0.ExecuteNonQuery();
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Threading.Lock __LoadNoteContentCommand0Lock = new System.Threading.Lock();

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private global::Microsoft.Data.Sqlite.SqliteCommand __LoadNoteContentCommand0;
		/// <summary>
		/// Returns the content blob of the first matching row. It returns null when no row matches
		/// or when the column is NULL.
		/// </summary>
		[ExecuteDbCommand("SELECT content FROM NoteContent WHERE id = @id")]
		private byte[] LoadNoteContent(ulong id)
		{
			using (__LoadNoteContentCommand0Lock.EnterScope())
			{
				if (__LoadNoteContentCommand0 != null)
				{
					__LoadNoteContentCommand0.Parameters[0].Value = (object)id;
				}
				else
				{
					var cmd = this.databaseConnection.CreateCommand();
					cmd.CommandText = "SELECT content FROM NoteContent WHERE id = @id";

					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@id", (object)id)
					{
						IsNullable = false
					});

					cmd.Transaction = null;

					cmd.Prepare();

					__LoadNoteContentCommand0 = cmd;
				}

				using (var reader = __LoadNoteContentCommand0.ExecuteReader())
				{ 
					if (reader.Read())
					{
						// The value is cast directly to byte[], so the column must hold a blob.
						return reader.IsDBNull(0) ? null : (byte[])reader.GetValue(0);
					}
					return null;
				}
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Threading.Lock __AddContentCommand0Lock = new System.Threading.Lock();

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private global::Microsoft.Data.Sqlite.SqliteCommand __AddContentCommand0;
		/// <summary>
		/// Inserts a new NoteContent row. UpdateOrStoreContent calls it only after the update step
		/// reported no success.
		/// </summary>
		[ExecuteDbCommand("INSERT INTO NoteContent(\"id\", \"content\") VALUES (@id, @content)")]
		private void AddContent(ulong id, byte[] content)
		{
			using (__AddContentCommand0Lock.EnterScope())
			{
				if (__AddContentCommand0 != null)
				{
					__AddContentCommand0.Parameters[0].Value = (object)id;
					__AddContentCommand0.Parameters[1].Value = (object)content;
				}
				else
				{
					var cmd = this.databaseConnection.CreateCommand();
					cmd.CommandText = "INSERT INTO NoteContent(\"id\", \"content\") VALUES (@id, @content)";

					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@id", (object)id)
					{
						IsNullable = false
					});
					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@content", (object)content)
					{
						IsNullable = false
					});

					cmd.Transaction = null;

					cmd.Prepare();

					__AddContentCommand0 = cmd;
				}

				__AddContentCommand0.ExecuteNonQuery();
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Threading.Lock __UpdateContentCommand0Lock = new System.Threading.Lock();

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private global::Microsoft.Data.Sqlite.SqliteCommand __UpdateContentCommand0;
		/// <summary>
		/// Updates the blob and returns the affected row count as a RowCount, which is 0 when no
		/// row exists for the id.
		/// </summary>
		[ExecuteDbCommand("UPDATE NoteContent SET \"content\" = @content WHERE id = @id")]
		private global::RenriVel.Storage.Data.RowCount UpdateContent(ulong id, byte[] content)
		{
			using (__UpdateContentCommand0Lock.EnterScope())
			{
				if (__UpdateContentCommand0 != null)
				{
					__UpdateContentCommand0.Parameters[0].Value = (object)id;
					__UpdateContentCommand0.Parameters[1].Value = (object)content;
				}
				else
				{
					var cmd = this.databaseConnection.CreateCommand();
					cmd.CommandText = "UPDATE NoteContent SET \"content\" = @content WHERE id = @id";

					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@id", (object)id)
					{
						IsNullable = false
					});
					cmd.Parameters.Add(new global::Microsoft.Data.Sqlite.SqliteParameter("@content", (object)content)
					{
						IsNullable = false
					});

					cmd.Transaction = null;

					cmd.Prepare();

					__UpdateContentCommand0 = cmd;
				}

				// ExecuteNonQuery gives the number of changed rows, which the caller uses to
				// decide whether to insert.
				return (global::RenriVel.Storage.Data.RowCount)__UpdateContentCommand0.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Releases the commands created by the generated code.
		/// </summary>
		protected override void OnDisposingGeneratedCode()
		{
			// The base cleanup runs first. Then each command created so far is disposed, and
			// fields that are still null are skipped by the null-conditional calls.
			base.OnDisposingGeneratedCode();
			// The batch command for FindByOids is released together with the cached commands.
			this.loadOidsCommand?.Dispose();
			this.__UpdateNoteUniqueIdCommand0?.Dispose();
			this.__UpdateNoteVersionIdCommand0?.Dispose();
			this.__UpdateNoteSyncFlagsCommand0?.Dispose();
			this.__UpdateNoteFolderCommand0?.Dispose();
			this.__UpdateNoteSyncFolderCommand0?.Dispose();
			this.__UpdateNoteFlagsCommand0?.Dispose();
			this.__UpdateNoteTitleCommand0?.Dispose();
			this.__UpdateNoteIndexTitleCommand0?.Dispose();
			this.__UpdateNoteLastModifiedCommand0?.Dispose();
			this.__UpdateNotePrivacyClassCommand0?.Dispose();
			this.__UpdateNoteItemUniqueIdCommand0?.Dispose();
			this.__UpdateNoteCreatedCommand0?.Dispose();
			this.__UpdateNoteBodyCommand0?.Dispose();
			this.__UpdateNoteIndexBodyCommand0?.Dispose();
			this.__AddCommand0?.Dispose();
			this.__LoadNoteBodyCommand0?.Dispose();
			this.__AddBodyCommand0?.Dispose();
			this.__LoadNoteContentCommand0?.Dispose();
			this.__AddContentCommand0?.Dispose();
			this.__UpdateContentCommand0?.Dispose();
		}

		#endregion
	}
}
