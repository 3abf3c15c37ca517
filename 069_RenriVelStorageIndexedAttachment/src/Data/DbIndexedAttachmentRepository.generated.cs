/*
 * Stores indexed attachment records in SQLite: one row per attachment in IndexedAttachmentItems,
 * full-text rows in FieldIndex (display names, addresses, subject, file name) and
 * IndexedAttachmentIndex (content), optional image bytes in Thumbnails, and an IndexingQueue of
 * pending work. Store writes the item row and its FieldIndex row under one primary key,
 * AddIndexedContent later adds content and thumbnail under that same id, and FindCallback turns
 * query conditions into rowid subqueries on those tables, so all of them are keyed by the item id.
 * Each private SQL method lazily creates, prepares and reuses its own command behind its own Lock,
 * and two of them return readers that hold that lock until disposed. Most public methods wrap
 * these calls in the base databaseLock, and OnDisposingGeneratedCode disposes every cached
 * command.
 */
using Microsoft.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using RenriVel.Mail;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.IndexedAttachment.Data
{
	public class DbIndexedAttachmentRepository : DbRepository<IIndexedAttachmentRepositoryItem>
	{
		/// <summary>
		/// Passes the table name "IndexedAttachmentItems" and fixed name lists to the base
		/// repository; no extra state is set up here, since every command below is created on first
		/// use.
		/// </summary>
		public DbIndexedAttachmentRepository(DataStore dataStore, String dbLocation, SingleFileDatabaseContext singleFileDatabaseContext)
			: base(dataStore, dbLocation, "IndexedAttachmentItems", singleFileDatabaseContext, new[] {"indexed_attachment_index", "indexed_attachment_fti"}, new[] {"folders"}, false)
		{
		}

		/// <summary>
		/// Batch lookup command for FindByOids, built once with twenty id parameters and reused; it
		/// and oidsToIndex are only touched while objectCache is locked.
		/// </summary>
		SqliteCommand? loadOidsCommand = null;
		/// <summary>
		/// Scratch map reused by FindByOids from each requested oid to its slot in the caller's
		/// array; capacity 20 matches the batch limit.
		/// </summary>
		readonly Dictionary<ulong, int> oidsToIndex = new Dictionary<ulong, int>(20);
		/// <summary>
		/// One Lock per cached command follows, each serializing the parameter writes and execution
		/// of the command named after it, so two threads cannot overwrite each other's parameter
		/// values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] Lock __AddCommand0Lock = new Lock();
		[EditorBrowsable(EditorBrowsableState.Never)] Lock __SelectByParentItemCommand0Lock = new Lock();
		[EditorBrowsable(EditorBrowsableState.Never)] Lock __AddIndexedContentCommand0Lock = new Lock();
		[EditorBrowsable(EditorBrowsableState.Never)] Lock __AddIndexedDataCommand0Lock = new Lock();
		[EditorBrowsable(EditorBrowsableState.Never)] Lock __AddThumbnailCommand0Lock = new Lock();
		[EditorBrowsable(EditorBrowsableState.Never)] Lock __SelectThumbnailCommand0Lock = new Lock();
		[EditorBrowsable(EditorBrowsableState.Never)] Lock __SelectContentCommand0Lock = new Lock();
		[EditorBrowsable(EditorBrowsableState.Never)] Lock __SelectContentByAttachmentCommand0Lock = new Lock();
		[EditorBrowsable(EditorBrowsableState.Never)] Lock __ReadIndexingQueueCommand0Lock = new Lock();
		[EditorBrowsable(EditorBrowsableState.Never)] Lock __AddToQueueCommand0Lock = new Lock();
		[EditorBrowsable(EditorBrowsableState.Never)] Lock __RemoveFromQueueCommand0Lock = new Lock();
		[EditorBrowsable(EditorBrowsableState.Never)] Lock __ClearIndexingQueueCommand0Lock = new Lock();
		[EditorBrowsable(EditorBrowsableState.Never)] Lock __UpdateFlagsCommand0Lock = new Lock();
		[EditorBrowsable(EditorBrowsableState.Never)] Lock __UpdateFlagsAndParentItemDateCommand0Lock = new Lock();

		/// <summary>
		/// Builds the in-memory item from one database row; FindByOids and
		/// SelectByParentItemTypedReader0 both call it. Its parameters take the email address
		/// before the display name, the reverse of Add, matching the column order of the SELECT
		/// statements.
		/// </summary>
		IIndexedAttachmentRepositoryItem Load(ulong id, IndexedAttachmentFlags flags, String name, Int64 size, Boolean? outgoing, String contentType, String originalAttachmentId, String? senderReceiverEmailAddress, String? senderReceiverDisplayName, Int32 parentItemType, ulong parentItemId, String? parentItemSubject, DateTime parentItemDate, ulong parentItemFolderId)
		{
			return new IndexedAttachmentRepositoryItemWithThumbnail(this, id)
			{
				Flags = flags,
				Name = name,
				Size = size,
				Outgoing = outgoing,
				ContentType = contentType,
				OriginalAttachmentId = originalAttachmentId,
				SenderReceiverEmailAddress = senderReceiverEmailAddress,
				SenderReceiverDisplayName = senderReceiverDisplayName,
				ParentItemType = parentItemType,
				ParentItemId = parentItemId,
				ParentItemSubject = parentItemSubject,
				ParentItemDate = parentItemDate,
				ParentItemFolderId = parentItemFolderId
			};
		}

		/// <summary>
		/// Takes a fresh primary key, inserts the item row, then the FieldIndex row under the same
		/// id, so full-text hits in FieldIndex map straight back to the item. Content and thumbnail
		/// are not written here; AddIndexedContent adds them later under this id.
		/// </summary>
		protected override IIndexedAttachmentRepositoryItem Store(IIndexedAttachmentRepositoryItem item)
		{
			ulong id = GetPrimaryKey();
			
			Add(id, item.Flags, item.Name, item.Size, item.Outgoing, item.ContentType, item.OriginalAttachmentId, item.SenderReceiverDisplayName, item.SenderReceiverEmailAddress, item.ParentItemType, item.ParentItemId, item.ParentItemSubject, item.ParentItemDate, item.ParentItemFolderId);
			
			String senderReceiverDisplayName;
			String senderReceiverEmailAddress;
			
			// When the item carries a list of addresses, FieldIndex gets all of them joined with
			// spaces instead of the single stored values, e.g. names n1, n2 and addresses a1, a2
			// give "n1 n2" and "a1 a2"; the item row and the returned object keep the item's own
			// single values.
			if (item is IndexedAttachmentRepositoryItem loaded && loaded.Addresses != null)
			{
				senderReceiverDisplayName = String.Join(" ", loaded.Addresses.Select(a => a.Name));
				senderReceiverEmailAddress = String.Join(" ", loaded.Addresses.Select(a => a.Address));
			}
			else
			{
				// Without an address list (or for other item types) the indexed text is the item's
				// own display name and email address.
				senderReceiverDisplayName = item.SenderReceiverDisplayName;
				senderReceiverEmailAddress = item.SenderReceiverEmailAddress;
			}
			
			AddIndexedData(id, senderReceiverDisplayName, senderReceiverEmailAddress, item.ParentItemSubject, item.Name);
			// Returns a new thumbnail-capable item bound to this repository with the new id; the
			// caller's object is not modified.
			return new IndexedAttachmentRepositoryItemWithThumbnail(this, id)
			{
				Flags = item.Flags,
				Name = item.Name,
				Size = item.Size,
				Outgoing = item.Outgoing,
				ContentType = item.ContentType,
				OriginalAttachmentId = item.OriginalAttachmentId,
				SenderReceiverEmailAddress = item.SenderReceiverEmailAddress,
				SenderReceiverDisplayName = item.SenderReceiverDisplayName,
				ParentItemType = item.ParentItemType,
				ParentItemId = item.ParentItemId,
				ParentItemSubject = item.ParentItemSubject,
				ParentItemDate = item.ParentItemDate,
				ParentItemFolderId = item.ParentItemFolderId
			};
		}

		/// <summary>
		/// Loads every item of the given parent into a list first, because the typed reader keeps
		/// its command lock until disposed; Remove is only called when at least one item was found.
		/// </summary>
		public void RemoveByParentItem(ulong itemId, Int32 itemType)
		{
			List<IIndexedAttachmentRepositoryItem> items = SelectByParentItem(itemId, itemType).ToListAndDispose();
			if (items.Count > 0) Remove(this, items);
		}

		/// <summary>
		/// Accepts only "isDeleted", "flags" and "parentItemDate" as changed properties and throws
		/// on any other name before writing anything. A set containing "parentItemDate" writes
		/// flags and date; any other accepted set, including "isDeleted" alone, writes only flags.
		/// </summary>
		protected override void Update(IEnumerable<IIndexedAttachmentRepositoryItem> items, IEnumerable<String> propertyNames)
		{
			foreach (String propertyName in propertyNames)
			{
				if (propertyName != "isDeleted" && propertyName != "flags" && propertyName != "parentItemDate") throw new NotSupportedException("The only supported property for update is flags and parentItemDate");
			}

			foreach (IIndexedAttachmentRepositoryItem item in items)
			{
				// The same choice is made for every item, since it depends only on propertyNames.
				if (propertyNames.Contains("parentItemDate"))
				{
					UpdateFlagsAndParentItemDate(item.Oid, item.Flags, item.ParentItemDate);
				}
				else
				{
					UpdateFlags(item.Oid, item.Flags);
				}
			}
		}

		/// <summary>
		/// Runs the base removal first, then deletes the same ids from the thumbnail, both
		/// full-text tables and the item table in one batch. oidList is placed directly into the
		/// SQL, so it must already be a valid IN list such as 3,7,12.
		/// </summary>
		protected override void RemoveOids(Object? senderContext, String oidList)
		{
			base.RemoveOids(senderContext, oidList);
			
			using (SqliteCommand command = databaseConnection.CreateCommand())
			{
				command.CommandText = "DELETE FROM Thumbnails WHERE id IN (" + oidList + ");" +
				                      "DELETE FROM IndexedAttachmentIndex WHERE rowid IN (" + oidList + ");" +
				                      "DELETE FROM FieldIndex WHERE rowid IN (" + oidList + ");" +
				                      "DELETE FROM IndexedAttachmentItems WHERE id IN (" + oidList + ");";
				// ExecuteScalar is used only to run the four DELETE statements; its result is
				// ignored.
				command.ExecuteScalar();
			}
		}

		/// <summary>
		/// Writes content and thumbnail inside one write lock and one transaction so both are
		/// committed together; a null argument skips that insert, and with both null an empty
		/// transaction is committed.
		/// </summary>
		public void AddIndexedContent(ulong oid, String? attachmentContent, Byte[]? imageThumbnail)
		{
			using (databaseLock.WriteLock())
			{
				using (SqliteTransaction transaction = databaseConnection.BeginTransaction(true))
				{
					if (attachmentContent != null) AddIndexedContent(oid, attachmentContent);
					if (imageThumbnail != null) AddThumbnail(oid, imageThumbnail);
					transaction.Commit();
				}
			}
		}

		/// <summary>
		/// Returns at once for an empty sequence without taking the write lock. Otherwise each id
		/// gets its own queue row in a single transaction, each stamped with DateTime.Now as read
		/// at that moment.
		/// </summary>
		public void AddToQueue(Int32 itemType, QueueAction action, IEnumerable<ulong> itemIds)
		{
			if (!itemIds.Any()) return;
			using (databaseLock.WriteLock())
			{
				using (SqliteTransaction transaction = databaseConnection.BeginTransaction(true))
				{
					foreach (var itemId in itemIds) AddToQueue(itemType, itemId, action, DateTime.Now);
					transaction.Commit();
				}
			}
		}

		/// <summary>
		/// Deletes, per id, every queue row with that item type, action and id, inside one
		/// transaction; NotifyActivity runs before and WakeCompactor after the lock is released,
		/// and neither runs for an empty list.
		/// </summary>
		public void RemoveFromQueue(Int32 itemType, QueueAction action, List<ulong> itemIds)
		{
			if (itemIds.Count == 0) return;
			NotifyActivity();
			using (databaseLock.WriteLock())
			{
				using (SqliteTransaction transaction = databaseConnection.BeginTransaction(true))
				{
					foreach (var itemId in itemIds) RemoveFromQueue(itemType, (Int32)action, itemId);
					transaction.Commit();
				}
			}
			WakeCompactor();
		}

		/// <summary>
		/// Empties the whole IndexingQueue under the write lock, with the same NotifyActivity and
		/// WakeCompactor calls around it as RemoveFromQueue.
		/// </summary>
		public void ClearQueue()
		{
			NotifyActivity();
			using (databaseLock.WriteLock())
			{
				ClearIndexingQueue();
			}
			WakeCompactor();
		}

		/// <summary>
		/// Returns a materialized list of the grouped queue rows produced by ReadIndexingQueue.
		/// </summary>
		public IReadOnlyList<IndexingQueueRepositoryItem> ReadQueue()
		{
			return ReadIndexingQueue().ToListAndDispose();
		}

		/// <summary>
		/// Checks IsDisposed after taking the read lock, so a repository disposed meanwhile yields
		/// null instead of touching disposed commands; null also means no thumbnail stored.
		/// </summary>
		public Byte[]? LoadThumbnail(ulong oid)
		{
			using (databaseLock.ReadLock())
			{
				if (IsDisposed) return null;
				return SelectThumbnail(oid);
			}
		}

		/// <summary>
		/// Rewrites the query types this repository knows into SQL on its own tables and hands
		/// every other type, or a FolderFlagsQuery that ConvertQuery cannot convert, to the base
		/// class. The returned strings are converted to RewrittenCondition.
		/// </summary>
		protected override RewrittenCondition? FindCallback(RenriVel.Storage.Query.QueryCondition query, QueryContext context)
		{
			if (query is RenriVel.Storage.Query.FolderIdQuery folderIdQuery)
			{
				// Folder ids are joined with commas, e.g. values 4 and 7 give "parentItemFolderId"
				// IN (4,7).
				return $"\"parentItemFolderId\" IN ({String.Join(",", folderIdQuery.Values)})";
			}

			if (query is RenriVel.Storage.Query.FolderFlagsQuery folderFlagsQuery)
			{
				// The converted folder condition becomes a subquery over Folders, so the match is
				// on the folder rather than the attachment.
				RewrittenCondition? foldersQuery = ConvertQuery(folderFlagsQuery);
				if (foldersQuery != null)
					return $"\"parentItemFolderId\" IN (SELECT \"id\" FROM Folders WHERE {foldersQuery.Where})";
			}

			if (query is Query.AttachmentMimeTypeQuery attachmentMimeTypeQuery)
			{
				// No MIME types means no restriction, expressed as the always-true condition 1=1.
				if (!attachmentMimeTypeQuery.Values.Any()) return "1=1";
				StringBuilder sb = new StringBuilder();
				foreach (var value in attachmentMimeTypeQuery.Values)
				{
					// Each value becomes a prefix LIKE with its single quotes doubled for the SQL
					// literal; a null value formats as empty text and gives LIKE '%', which
					// matches every content type.
					sb.AppendFormat("contentType LIKE '{0}%' OR ", value?.Replace("'", "''"));
				}
				String str = sb.ToString();
				// Removes the trailing " OR " (four characters), e.g. values image/ and text/plain
				// give (contentType LIKE 'image/%' OR contentType LIKE 'text/plain%').
				str = str.Substring(0, str.Length - 4);
				return "(" + str + ")";
			}
			
			if (query is Query.ContentQuery contentQuery)
			{
				string value = contentQuery.Value;
				switch (contentQuery.Match)
				{
					case RenriVel.Storage.Query.QueryMatchType.MatchExact:
					case RenriVel.Storage.Query.QueryMatchType.MatchStartsWith:
						// MatchExact and MatchStartsWith search the phrase; MatchContains and MatchNotContains use a
						// different first ProcessFulltext argument. Other match types throw.
						value = ProcessFulltext(value, true, true);
						break;
					case RenriVel.Storage.Query.QueryMatchType.MatchContains:
					case RenriVel.Storage.Query.QueryMatchType.MatchNotContains:
						value = ProcessFulltext(value, false, true);
						break;
					default: throw new NotImplementedException();
				}

				// When ProcessFulltext leaves nothing to search, the condition matches every row
				// instead of producing an empty MATCH.
				if (String.IsNullOrEmpty(value)) return "1=1";

				// Full-text MATCH limited to the content column; the item id equals the index
				// rowid, and single quotes are doubled so a value like o'x becomes 'content:o''x'.
				return $"\"id\" IN (SELECT \"rowid\" FROM IndexedAttachmentIndex WHERE IndexedAttachmentIndex MATCH 'content:{value.Replace("'", "''")}')";
			}

			// Same pattern as ContentQuery, but against FieldIndex with the displayName column
			// filter.
			if (query is Query.SenderReceiverDisplayNameQuery senderReceiverDisplayNameQuery)
			{
				string value = senderReceiverDisplayNameQuery.Value;
				switch (senderReceiverDisplayNameQuery.Match)
				{
					case RenriVel.Storage.Query.QueryMatchType.MatchExact:
					case RenriVel.Storage.Query.QueryMatchType.MatchStartsWith:
						value = ProcessFulltext(value, true, true);
						break;
					case RenriVel.Storage.Query.QueryMatchType.MatchContains:
					case RenriVel.Storage.Query.QueryMatchType.MatchNotContains:
						value = ProcessFulltext(value, false, true);
						break;
					default: throw new NotImplementedException();
				}

				if (String.IsNullOrEmpty(value)) return "1=1";

				// FieldIndex rowids equal item ids because Store inserts both under the same
				// primary key.
				return $"\"id\" IN (SELECT \"rowid\" FROM FieldIndex WHERE FieldIndex MATCH 'displayName:{value.Replace("'", "''")}')";
			}

			// Same pattern, searching the address column, which holds the space-joined addresses
			// written by Store.
			if (query is Query.SenderReceiverEmailAddressQuery senderReceiverEmailAddressQuery)
			{
				string value = senderReceiverEmailAddressQuery.Value;
				switch (senderReceiverEmailAddressQuery.Match)
				{
					case RenriVel.Storage.Query.QueryMatchType.MatchExact:
					case RenriVel.Storage.Query.QueryMatchType.MatchStartsWith:
						value = ProcessFulltext(value, true, true);
						break;
					case RenriVel.Storage.Query.QueryMatchType.MatchContains:
					case RenriVel.Storage.Query.QueryMatchType.MatchNotContains:
						value = ProcessFulltext(value, false, true);
						break;
					default: throw new NotImplementedException();
				}

				if (String.IsNullOrEmpty(value)) return "1=1";

				return $"\"id\" IN (SELECT \"rowid\" FROM FieldIndex WHERE FieldIndex MATCH 'address:{value.Replace("'", "''")}')";
			}

			// Same pattern, searching the subject column filled from ParentItemSubject.
			if (query is Query.ItemSubjectQuery itemSubjectQuery)
			{
				string value = itemSubjectQuery.Value;
				switch (itemSubjectQuery.Match)
				{
					case RenriVel.Storage.Query.QueryMatchType.MatchExact:
					case RenriVel.Storage.Query.QueryMatchType.MatchStartsWith:
						value = ProcessFulltext(value, true, true);
						break;
					case RenriVel.Storage.Query.QueryMatchType.MatchContains:
					case RenriVel.Storage.Query.QueryMatchType.MatchNotContains:
						value = ProcessFulltext(value, false, true);
						break;
					default: throw new NotImplementedException();
				}

				if (String.IsNullOrEmpty(value)) return "1=1";

				return $"\"id\" IN (SELECT \"rowid\" FROM FieldIndex WHERE FieldIndex MATCH 'subject:{value.Replace("'", "''")}')";
			}

			// Same pattern, searching the filename column filled from the item name.
			if (query is Query.FilenameQuery filenameQuery)
			{
				string value = filenameQuery.Value;
				switch (filenameQuery.Match)
				{
					case RenriVel.Storage.Query.QueryMatchType.MatchExact:
					case RenriVel.Storage.Query.QueryMatchType.MatchStartsWith:
						value = ProcessFulltext(value, true, true);
						break;
					case RenriVel.Storage.Query.QueryMatchType.MatchContains:
					case RenriVel.Storage.Query.QueryMatchType.MatchNotContains:
						value = ProcessFulltext(value, false, true);
						break;
					default: throw new NotImplementedException();
				}

				if (String.IsNullOrEmpty(value)) return "1=1";

				return $"\"id\" IN (SELECT \"rowid\" FROM FieldIndex WHERE FieldIndex MATCH 'filename:{value.Replace("'", "''")}')";
			}

			return base.FindCallback(query, context);
		}

		public override int HighestSupportedVersion => 6;

		/// <summary>
		/// Fills items[i] for each oids[i], first from objectCache and then from one batched
		/// SELECT; at most 20 oids are allowed and items must be at least as long, otherwise
		/// NotSupportedException. Slots whose oid has no row stay null.
		/// </summary>
		public sealed override void FindByOids(IList<ulong> oids, IIndexedAttachmentRepositoryItem?[] items)
		{
			ThrowIfDisposed();
			int numoids = oids.Count;
			if (numoids > 20 || items.Length < numoids) throw new NotSupportedException();

			Boolean needData = false;
			lock (objectCache)
			{
				// First cache pass without the database lock; needData ends true if any oid was
				// missing.
				for (int i = 0; i < numoids; i++) needData |= !objectCache.TryGetValue(oids[i], out items[i]);
			}
			// Everything was cached, so no database lock or query is needed.
			if (!needData) return;

			using (databaseLock.ReadLock())
			{
				// Disposal is checked again because the repository may have been disposed while
				// waiting for the read lock.
				ThrowIfDisposed();
				lock (objectCache)
				{
					if (loadOidsCommand == null)
					{
						loadOidsCommand = databaseConnection.CreateCommand();
						loadOidsCommand.CommandText = "SELECT \"id\", \"flags\", \"name\", \"size\", \"outgoing\", \"contentType\", \"originalAttachmentId\", \"senderReceiverEmailAddress\", \"senderReceiverDisplayName\", \"parentItemType\", \"parentItemId\", \"parentItemSubject\", \"parentItemDate\", \"parentItemFolderId\" FROM " + indexTable + " WHERE id in (@id1, @id2, @id3, @id4, @id5, @id6, @id7, @id8, @id9, @id10, @id11, @id12, @id13, @id14, @id15, @id16, @id17, @id18, @id19, @id20)";
						// Placeholder values only; each call overwrites all twenty before
						// executing.
						for (int i = 1; i <= 20; i++) loadOidsCommand.AddParameter("@id" + i, 0);
					}

					oidsToIndex.Clear();
					int parameterCount = 0;
					for (int i = 0; i < numoids; i++)
					{
						if (items[i] == null)
						{
							// Looks the cache up again for slots still null, since another thread
							// may have loaded them between the two passes.
							objectCache.TryGetValue(oids[i], out items[i]);
							
							if (items[i] == null)
							{
								((SqliteParameter)loadOidsCommand.Parameters[parameterCount++]).Value = oids[i];
								// With a duplicate oid the later slot overwrites the earlier in
								// this map, so only the later slot is filled from the row.
								oidsToIndex[oids[i]] = i;
							}
						}
					}

					if (parameterCount == 0) return;
					// Unused parameters get -1, so they add no ids to the IN list.
					for (int i = parameterCount; i < 20; i++) ((SqliteParameter)loadOidsCommand.Parameters[i]).Value = -1;
					
					loadOidsCommand.Transaction = null;
					using (IDataReader reader = loadOidsCommand.ExecuteReader())
					{
						while (reader.Read())
						{
							ulong Oid = (ulong)reader.GetInt64(0);
							IndexedAttachmentFlags Flags = (IndexedAttachmentFlags)reader.GetInt32(1);
							String Name = reader.GetString(2);
							Int64 Size = reader.GetInt64(3);
							// A NULL outgoing column becomes a null Boolean?, matching the DBNull
							// written by Add.
							Boolean? Outgoing = reader.IsDBNull(4) ? null : reader.GetBoolean(4);
							String ContentType = reader.GetString(5);
							String OriginalAttachmentId = reader.GetString(6);
							String? SenderReceiverEmailAddress = reader.GetString(7);
							String? SenderReceiverDisplayName = reader.GetString(8);
							Int32 ParentItemType = reader.GetInt32(9);
							ulong ParentItemId = (ulong)reader.GetInt64(10);
							String? ParentItemSubject = reader.GetString(11);
							// The date is stored as ticks and read back with UTC kind.
							DateTime ParentItemDate = new DateTime(reader.GetInt64(12), DateTimeKind.Utc);
							ulong ParentItemFolderId = (ulong)reader.GetInt64(13);
							IIndexedAttachmentRepositoryItem t = Load(Oid, Flags, Name, Size, Outgoing, ContentType, OriginalAttachmentId, SenderReceiverEmailAddress, SenderReceiverDisplayName, ParentItemType, ParentItemId, ParentItemSubject, ParentItemDate, ParentItemFolderId);
							// Places each returned row at the caller's index for its oid and
							// caches it for later lookups.
							int index = oidsToIndex[t.Oid];
							items[index] = t;
							objectCache[t.Oid] = t;
						}
						return;
					}
				}
			}
		}

		/// Adds indexing entry
		[ExecuteDbCommand("INSERT INTO IndexedAttachmentItems (\"id\", \"flags\", \"name\", \"size\", \"outgoing\", \"contentType\", \"originalAttachmentId\", \"senderReceiverDisplayName\", \"senderReceiverEmailAddress\", \"parentItemType\", \"parentItemId\", \"parentItemSubject\", \"parentItemDate\", \"parentItemFolderId\") VALUES (@id, @flags, @name, @size, @outgoing, @contentType, @originalAttachmentId, @senderReceiverDisplayName, @senderReceiverEmailAddress, @parentItemType, @parentItemId, @parentItemSubject, @parentItemDate, @parentItemFolderId);")]
		void Add(ulong id, IndexedAttachmentFlags flags, String name, Int64 size, Boolean? outgoing, String contentType, String? originalAttachmentId, String? senderReceiverDisplayName, String? senderReceiverEmailAddress, Int32 parentItemType, ulong parentItemId, String? parentItemSubject, DateTime parentItemDate, ulong parentItemFolderId)
		{
			// Every private command method below follows one pattern: under its own lock, the
			// first call creates, fills and prepares the command from its arguments, and later
			// calls only overwrite parameter values by position.
			using (__AddCommand0Lock.EnterScope())
			{
				// Positions here must match the order in which the parameters were added in the
				// else branch; reordering one side alone writes values into the wrong columns.
				if (__AddCommand0 != null)
				{
					((SqliteParameter)__AddCommand0.Parameters[0]).Value = id;
					((SqliteParameter)__AddCommand0.Parameters[1]).Value = (int)flags;
					((SqliteParameter)__AddCommand0.Parameters[2]).Value = name;
					((SqliteParameter)__AddCommand0.Parameters[3]).Value = size;
					((SqliteParameter)__AddCommand0.Parameters[4]).Value = (outgoing==null ? DBNull.Value : outgoing);
					((SqliteParameter)__AddCommand0.Parameters[5]).Value = contentType;
					((SqliteParameter)__AddCommand0.Parameters[6]).Value = originalAttachmentId;
					((SqliteParameter)__AddCommand0.Parameters[7]).Value = senderReceiverDisplayName;
					((SqliteParameter)__AddCommand0.Parameters[8]).Value = senderReceiverEmailAddress;
					((SqliteParameter)__AddCommand0.Parameters[9]).Value = parentItemType;
					((SqliteParameter)__AddCommand0.Parameters[10]).Value = parentItemId;
					((SqliteParameter)__AddCommand0.Parameters[11]).Value = parentItemSubject;
					((SqliteParameter)__AddCommand0.Parameters[12]).Value = parentItemDate.Ticks;
					((SqliteParameter)__AddCommand0.Parameters[13]).Value = parentItemFolderId;
				}
				else
				{
					__AddCommand0 = databaseConnection.CreateCommand();
					__AddCommand0.CommandText =
						"INSERT INTO IndexedAttachmentItems (\"id\", \"flags\", \"name\", \"size\", \"outgoing\", \"contentType\", \"originalAttachmentId\", \"senderReceiverDisplayName\", \"senderReceiverEmailAddress\", \"parentItemType\", \"parentItemId\", \"parentItemSubject\", \"parentItemDate\", \"parentItemFolderId\") VALUES (@id, @flags, @name, @size, @outgoing, @contentType, @originalAttachmentId, @senderReceiverDisplayName, @senderReceiverEmailAddress, @parentItemType, @parentItemId, @parentItemSubject, @parentItemDate, @parentItemFolderId);";
					// IsNullable is set on each parameter; only @outgoing is marked nullable.
					__AddCommand0.Parameters.Add(new SqliteParameter("@id", id) {IsNullable = false});
					__AddCommand0.Parameters.Add(new SqliteParameter("@flags", (int)flags) {IsNullable = false});
					__AddCommand0.Parameters.Add(new SqliteParameter("@name", name) {IsNullable = false});
					__AddCommand0.Parameters.Add(new SqliteParameter("@size", size) {IsNullable = false});
					// A null outgoing is written as DBNull so the column stores NULL.
					__AddCommand0.Parameters.Add(new SqliteParameter("@outgoing", (outgoing==null ? DBNull.Value : outgoing)) {IsNullable = true});
					__AddCommand0.Parameters.Add(new SqliteParameter("@contentType", contentType) {IsNullable = false});
					__AddCommand0.Parameters.Add(new SqliteParameter("@originalAttachmentId", originalAttachmentId) {IsNullable = false});
					__AddCommand0.Parameters.Add(new SqliteParameter("@senderReceiverDisplayName", senderReceiverDisplayName) {IsNullable = false});
					__AddCommand0.Parameters.Add(new SqliteParameter("@senderReceiverEmailAddress", senderReceiverEmailAddress) {IsNullable = false});
					__AddCommand0.Parameters.Add(new SqliteParameter("@parentItemType", parentItemType) {IsNullable = false});
					__AddCommand0.Parameters.Add(new SqliteParameter("@parentItemId", parentItemId) {IsNullable = false});
					__AddCommand0.Parameters.Add(new SqliteParameter("@parentItemSubject", parentItemSubject) {IsNullable = false});
					// Dates are stored as Ticks, which FindByOids and the typed reader turn back
					// into a DateTime.
					__AddCommand0.Parameters.Add(new SqliteParameter("@parentItemDate", parentItemDate.Ticks) {IsNullable = false});
					__AddCommand0.Parameters.Add(new SqliteParameter("@parentItemFolderId", parentItemFolderId) {IsNullable = false});
					__AddCommand0.Transaction = null;
					__AddCommand0.Prepare();
				}
				__AddCommand0.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Cached insert command, created by the first Add and disposed in
		/// OnDisposingGeneratedCode.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] SqliteCommand? __AddCommand0;

		/// Returns indexing entries by parent item
		[ExecuteDbCommand("\tSELECT *\r\n\tFROM IndexedAttachmentItems\r\n\tWHERE parentItemId = @itemId AND parentItemType = @itemType")]
		ITypedDataReader<IIndexedAttachmentRepositoryItem> SelectByParentItem(ulong itemId, Int32 itemType)
		{
			// The lock is entered without a scope because ownership passes to the returned reader,
			// which releases it on Dispose; the caller must dispose that reader or the command
			// stays locked.
			__SelectByParentItemCommand0Lock.Enter();
			try
			{
				if (__SelectByParentItemCommand0 != null)
				{
					((SqliteParameter)__SelectByParentItemCommand0.Parameters[0]).Value = itemId;
					((SqliteParameter)__SelectByParentItemCommand0.Parameters[1]).Value = itemType;
				}
				else
				{
					__SelectByParentItemCommand0 = databaseConnection.CreateCommand();
					__SelectByParentItemCommand0.CommandText =
						"SELECT \"id\", \"flags\", \"name\", \"size\", \"outgoing\", \"contentType\", \"originalAttachmentId\", \"senderReceiverEmailAddress\", \"senderReceiverDisplayName\", \"parentItemType\", \"parentItemId\", \"parentItemSubject\", \"parentItemDate\", \"parentItemFolderId\" FROM IndexedAttachmentItems\r\n\tWHERE parentItemId = @itemId AND parentItemType = @itemType";
					__SelectByParentItemCommand0.Parameters.Add(new SqliteParameter("@itemId", itemId) {IsNullable = false});
					__SelectByParentItemCommand0.Parameters.Add(new SqliteParameter("@itemType", itemType) {IsNullable = false});
					__SelectByParentItemCommand0.Transaction = null;
					__SelectByParentItemCommand0.Prepare();
				}
				// The reader receives this repository so it can build items through Load, and the
				// lock so it can release it.
				return new SelectByParentItemTypedReader0(__SelectByParentItemCommand0.ExecuteReader(), this, __SelectByParentItemCommand0Lock);
			}
			catch
			{
				// If creating or executing the command fails, no reader takes the lock, so it is
				// released here before rethrowing.
				__SelectByParentItemCommand0Lock.Exit();
				throw;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)] SqliteCommand? __SelectByParentItemCommand0;

		/// Adds content to indexing entry
		[ExecuteDbCommand("INSERT INTO IndexedAttachmentIndex (\"rowid\", \"content\") VALUES (@id, @content);")]
		void AddIndexedContent(ulong id, String? content)
		{
			// The public AddIndexedContent only calls this with non-null content and runs it
			// inside its transaction.
			using (__AddIndexedContentCommand0Lock.EnterScope())
			{
				if (__AddIndexedContentCommand0 != null)
				{
					((SqliteParameter)__AddIndexedContentCommand0.Parameters[0]).Value = id;
					((SqliteParameter)__AddIndexedContentCommand0.Parameters[1]).Value = content;
				}
				else
				{
					__AddIndexedContentCommand0 = databaseConnection.CreateCommand();
					__AddIndexedContentCommand0.CommandText =
						"INSERT INTO IndexedAttachmentIndex (\"rowid\", \"content\") VALUES (@id, @content);";
					__AddIndexedContentCommand0.Parameters.Add(new SqliteParameter("@id", id) {IsNullable = false});
					__AddIndexedContentCommand0.Parameters.Add(new SqliteParameter("@content", content) {IsNullable = false});
					__AddIndexedContentCommand0.Transaction = null;
					__AddIndexedContentCommand0.Prepare();
				}
				__AddIndexedContentCommand0.ExecuteNonQuery();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)] SqliteCommand? __AddIndexedContentCommand0;

		/// <summary>
		/// Writes the full-text field row under the item id, so FindCallback's rowid subqueries on
		/// FieldIndex select the matching items.
		/// </summary>
		[ExecuteDbCommand("INSERT INTO FieldIndex (\"rowid\", \"displayName\", \"address\", \"subject\", \"filename\") VALUES (@id, @displayName, @address, @subject, @filename);")]
		void AddIndexedData(ulong id, String? displayName, String? address, String? subject, String filename)
		{
			using (__AddIndexedDataCommand0Lock.EnterScope())
			{
				if (__AddIndexedDataCommand0 != null)
				{
					((SqliteParameter)__AddIndexedDataCommand0.Parameters[0]).Value = id;
					((SqliteParameter)__AddIndexedDataCommand0.Parameters[1]).Value = displayName;
					((SqliteParameter)__AddIndexedDataCommand0.Parameters[2]).Value = address;
					((SqliteParameter)__AddIndexedDataCommand0.Parameters[3]).Value = subject;
					((SqliteParameter)__AddIndexedDataCommand0.Parameters[4]).Value = filename;
				}
				else
				{
					__AddIndexedDataCommand0 = databaseConnection.CreateCommand();
					__AddIndexedDataCommand0.CommandText =
						"INSERT INTO FieldIndex (\"rowid\", \"displayName\", \"address\", \"subject\", \"filename\") VALUES (@id, @displayName, @address, @subject, @filename);";
					__AddIndexedDataCommand0.Parameters.Add(new SqliteParameter("@id", id) {IsNullable = false});
					__AddIndexedDataCommand0.Parameters.Add(new SqliteParameter("@displayName", displayName) {IsNullable = false});
					__AddIndexedDataCommand0.Parameters.Add(new SqliteParameter("@address", address) {IsNullable = false});
					__AddIndexedDataCommand0.Parameters.Add(new SqliteParameter("@subject", subject) {IsNullable = false});
					__AddIndexedDataCommand0.Parameters.Add(new SqliteParameter("@filename", filename) {IsNullable = false});
					__AddIndexedDataCommand0.Transaction = null;
					__AddIndexedDataCommand0.Prepare();
				}
				__AddIndexedDataCommand0.ExecuteNonQuery();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)] SqliteCommand? __AddIndexedDataCommand0;

		/// <summary>
		/// Stores the image bytes under the item id; RemoveOids deletes the row by the same id.
		/// </summary>
		[ExecuteDbCommand("INSERT INTO Thumbnails (\"id\", \"thumbnail\") VALUES (@id, @thumbnail);")]
		void AddThumbnail(ulong id, Byte[] thumbnail)
		{
			using (__AddThumbnailCommand0Lock.EnterScope())
			{
				if (__AddThumbnailCommand0 != null)
				{
					((SqliteParameter)__AddThumbnailCommand0.Parameters[0]).Value = id;
					((SqliteParameter)__AddThumbnailCommand0.Parameters[1]).Value = thumbnail;
				}
				else
				{
					__AddThumbnailCommand0 = databaseConnection.CreateCommand();
					__AddThumbnailCommand0.CommandText =
						"INSERT INTO Thumbnails (\"id\", \"thumbnail\") VALUES (@id, @thumbnail);";
					__AddThumbnailCommand0.Parameters.Add(new SqliteParameter("@id", id) {IsNullable = false});
					__AddThumbnailCommand0.Parameters.Add(new SqliteParameter("@thumbnail", thumbnail) {IsNullable = false});
					__AddThumbnailCommand0.Transaction = null;
					__AddThumbnailCommand0.Prepare();
				}
				__AddThumbnailCommand0.ExecuteNonQuery();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)] SqliteCommand? __AddThumbnailCommand0;

		/// Selects thumbnail by oid
		[ExecuteDbCommand("SELECT thumbnail FROM Thumbnails WHERE id = @oid")]
		Byte[]? SelectThumbnail(ulong oid)
		{
			// Returns null both when no row exists for the oid and when the stored thumbnail is
			// NULL.
			using (__SelectThumbnailCommand0Lock.EnterScope())
			{
				if (__SelectThumbnailCommand0 != null)
				{
					((SqliteParameter)__SelectThumbnailCommand0.Parameters[0]).Value = oid;
				}
				else
				{
					__SelectThumbnailCommand0 = databaseConnection.CreateCommand();
					__SelectThumbnailCommand0.CommandText =
						"SELECT thumbnail FROM Thumbnails WHERE id = @oid";
					__SelectThumbnailCommand0.Parameters.Add(new SqliteParameter("@oid", oid) {IsNullable = false});
					__SelectThumbnailCommand0.Transaction = null;
					__SelectThumbnailCommand0.Prepare();
				}
				using (SqliteDataReader reader = __SelectThumbnailCommand0.ExecuteReader())
				{
					if (reader.Read())
					{
						return reader.IsDBNull(0) ? null : (Byte[]) reader.GetValue(0);
					}					
					return null;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)] SqliteCommand? __SelectThumbnailCommand0;

		/// Selects content by oid
		[ExecuteDbCommand("SELECT content FROM IndexedAttachmentIndex WHERE rowid = @oid")]
		String? SelectContent(ulong oid)
		{
			// Returns the indexed text for the oid, or null when no content row exists or its
			// content is NULL.
			using (__SelectContentCommand0Lock.EnterScope())
			{
				if (__SelectContentCommand0 != null)
				{
					((SqliteParameter)__SelectContentCommand0.Parameters[0]).Value = oid;
				}
				else
				{
					__SelectContentCommand0 = databaseConnection.CreateCommand();
					__SelectContentCommand0.CommandText =
						"SELECT content FROM IndexedAttachmentIndex WHERE rowid = @oid";
					__SelectContentCommand0.Parameters.Add(new SqliteParameter("@oid", oid) {IsNullable = false});
					__SelectContentCommand0.Transaction = null;
					__SelectContentCommand0.Prepare();
				}
				using (SqliteDataReader reader = __SelectContentCommand0.ExecuteReader())
				{
					if (reader.Read())
					{
						return reader.IsDBNull(0) ? null : (String) reader.GetString(0);
					}					
					return null;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)] SqliteCommand? __SelectContentCommand0;

		/// <summary>
		/// Wraps SelectContent in the read lock; unlike LoadThumbnail it does not check disposal
		/// first.
		/// </summary>
		public String? GetContent(ulong oid)
		{
			using (databaseLock.ReadLock())
			{
				return SelectContent(oid);
			}
		}

		/// Selects content by parent item and original attachment id
		[ExecuteDbCommand("\tSELECT c.content\r\n\tFROM IndexedAttachmentItems i\r\n\tJOIN IndexedAttachmentIndex c ON c.rowid = i.id\r\n\tWHERE i.parentItemId = @parentItemId\r\n\t\tAND i.parentItemType = @parentItemType\r\n\t\tAND i.originalAttachmentId = @originalAttachmentId\r\n\tLIMIT 1")]
		String? SelectContentByAttachment(ulong parentItemId, Int32 parentItemType, String originalAttachmentId)
		{
			// Joins the item row to its content row by id, so an attachment without indexed
			// content yields null; LIMIT 1 returns only the first match when several items share
			// parent and attachment id.
			using (__SelectContentByAttachmentCommand0Lock.EnterScope())
			{
				if (__SelectContentByAttachmentCommand0 != null)
				{
					((SqliteParameter)__SelectContentByAttachmentCommand0.Parameters[0]).Value = parentItemId;
					((SqliteParameter)__SelectContentByAttachmentCommand0.Parameters[1]).Value = parentItemType;
					((SqliteParameter)__SelectContentByAttachmentCommand0.Parameters[2]).Value = originalAttachmentId;
				}
				else
				{
					__SelectContentByAttachmentCommand0 = databaseConnection.CreateCommand();
					__SelectContentByAttachmentCommand0.CommandText =
						"\tSELECT c.content\r\n\tFROM IndexedAttachmentItems i\r\n\tJOIN IndexedAttachmentIndex c ON c.rowid = i.id\r\n\tWHERE i.parentItemId = @parentItemId\r\n\t\tAND i.parentItemType = @parentItemType\r\n\t\tAND i.originalAttachmentId = @originalAttachmentId\r\n\tLIMIT 1";
					__SelectContentByAttachmentCommand0.Parameters.Add(new SqliteParameter("@parentItemId", parentItemId) {IsNullable = false});
					__SelectContentByAttachmentCommand0.Parameters.Add(new SqliteParameter("@parentItemType", parentItemType) {IsNullable = false});
					__SelectContentByAttachmentCommand0.Parameters.Add(new SqliteParameter("@originalAttachmentId", originalAttachmentId) {IsNullable = false});
					__SelectContentByAttachmentCommand0.Transaction = null;
					__SelectContentByAttachmentCommand0.Prepare();
				}
				using (SqliteDataReader reader = __SelectContentByAttachmentCommand0.ExecuteReader())
				{
					if (reader.Read())
					{
						return reader.IsDBNull(0) ? null : (String) reader.GetString(0);
					}					
					return null;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)] SqliteCommand? __SelectContentByAttachmentCommand0;

		/// <summary>
		/// Read-locked lookup of content by parent item and original attachment id through
		/// SelectContentByAttachment.
		/// </summary>
		public String? GetContent(ulong parentItemId, Int32 parentItemType, String originalAttachmentId)
		{
			using (databaseLock.ReadLock())
			{
				return SelectContentByAttachment(parentItemId, parentItemType, originalAttachmentId);
			}
		}

		/// <summary>
		/// Collapses repeated queue entries for the same item type, item id and action into one row
		/// carrying the earliest timestamp, ordered oldest first and then by action.
		/// </summary>
		[ExecuteDbCommand("\tSELECT\r\n\t\titemType,\r\n\t\titemId,\r\n\t\taction,\r\n\t\tmin(timestamp)\r\n\tFROM IndexingQueue\r\n\tGROUP BY itemType, itemId, action\r\n\tORDER BY timestamp ASC, action ASC")]
		ITypedDataReader<IndexingQueueRepositoryItem> ReadIndexingQueue()
		{
			__ReadIndexingQueueCommand0Lock.Enter();
			try
			{
				// The query takes no parameters, so a cached command is reused unchanged.
				if (__ReadIndexingQueueCommand0 == null)
				{
					__ReadIndexingQueueCommand0 = databaseConnection.CreateCommand();
					__ReadIndexingQueueCommand0.CommandText =
						"\tSELECT\r\n\t\titemType,\r\n\t\titemId,\r\n\t\taction,\r\n\t\tmin(timestamp)\r\n\tFROM IndexingQueue\r\n\tGROUP BY itemType, itemId, action\r\n\tORDER BY timestamp ASC, action ASC";
					__ReadIndexingQueueCommand0.Transaction = null;
					__ReadIndexingQueueCommand0.Prepare();
				}
				// As with SelectByParentItem, the returned reader owns the command lock until it
				// is disposed.
				return new ReadIndexingQueueTypedReader0(__ReadIndexingQueueCommand0.ExecuteReader(), __ReadIndexingQueueCommand0Lock);
			}
			catch
			{
				__ReadIndexingQueueCommand0Lock.Exit();
				throw;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)] SqliteCommand? __ReadIndexingQueueCommand0;

		/// <summary>
		/// Stores the action as its integer value and the timestamp as ticks; repeated calls for
		/// the same item add separate rows, which ReadIndexingQueue later groups.
		/// </summary>
		[ExecuteDbCommand("INSERT INTO IndexingQueue (\"itemType\", \"itemId\", \"action\", \"timestamp\") VALUES (@itemType, @itemId, @action, @timestamp);")]
		void AddToQueue(Int32 itemType, ulong itemId, QueueAction action, DateTime timestamp)
		{
			using (__AddToQueueCommand0Lock.EnterScope())
			{
				if (__AddToQueueCommand0 != null)
				{
					((SqliteParameter)__AddToQueueCommand0.Parameters[0]).Value = itemType;
					((SqliteParameter)__AddToQueueCommand0.Parameters[1]).Value = itemId;
					((SqliteParameter)__AddToQueueCommand0.Parameters[2]).Value = (int)action;
					((SqliteParameter)__AddToQueueCommand0.Parameters[3]).Value = timestamp.Ticks;
				}
				else
				{
					__AddToQueueCommand0 = databaseConnection.CreateCommand();
					__AddToQueueCommand0.CommandText =
						"INSERT INTO IndexingQueue (\"itemType\", \"itemId\", \"action\", \"timestamp\") VALUES (@itemType, @itemId, @action, @timestamp);";
					__AddToQueueCommand0.Parameters.Add(new SqliteParameter("@itemType", itemType) {IsNullable = false});
					__AddToQueueCommand0.Parameters.Add(new SqliteParameter("@itemId", itemId) {IsNullable = false});
					__AddToQueueCommand0.Parameters.Add(new SqliteParameter("@action", (int)action) {IsNullable = false});
					__AddToQueueCommand0.Parameters.Add(new SqliteParameter("@timestamp", timestamp.Ticks) {IsNullable = false});
					__AddToQueueCommand0.Transaction = null;
					__AddToQueueCommand0.Prepare();
				}
				__AddToQueueCommand0.ExecuteNonQuery();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)] SqliteCommand? __AddToQueueCommand0;

		/// <summary>
		/// Removes every queued row with this item type, action and id at once, including
		/// duplicates added at different times.
		/// </summary>
		[ExecuteDbCommand("DELETE FROM IndexingQueue WHERE \"itemType\" = @itemType AND \"action\" = @action AND \"itemId\" = @itemId;")]
		void RemoveFromQueue(Int32 itemType, Int32 action, ulong itemId)
		{
			using (__RemoveFromQueueCommand0Lock.EnterScope())
			{
				if (__RemoveFromQueueCommand0 != null)
				{
					((SqliteParameter)__RemoveFromQueueCommand0.Parameters[0]).Value = itemType;
					((SqliteParameter)__RemoveFromQueueCommand0.Parameters[1]).Value = action;
					((SqliteParameter)__RemoveFromQueueCommand0.Parameters[2]).Value = itemId;
				}
				else
				{
					__RemoveFromQueueCommand0 = databaseConnection.CreateCommand();
					__RemoveFromQueueCommand0.CommandText =
						"DELETE FROM IndexingQueue WHERE \"itemType\" = @itemType AND \"action\" = @action AND \"itemId\" = @itemId;";
					__RemoveFromQueueCommand0.Parameters.Add(new SqliteParameter("@itemType", itemType) {IsNullable = false});
					__RemoveFromQueueCommand0.Parameters.Add(new SqliteParameter("@action", action) {IsNullable = false});
					__RemoveFromQueueCommand0.Parameters.Add(new SqliteParameter("@itemId", itemId) {IsNullable = false});
					__RemoveFromQueueCommand0.Transaction = null;
					__RemoveFromQueueCommand0.Prepare();
				}
				__RemoveFromQueueCommand0.ExecuteNonQuery();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)] SqliteCommand? __RemoveFromQueueCommand0;

		/// <summary>
		/// Deletes all queue rows; the public ClearQueue calls it under the write lock.
		/// </summary>
		[ExecuteDbCommand("DELETE FROM IndexingQueue;")]
		void ClearIndexingQueue()
		{
			using (__ClearIndexingQueueCommand0Lock.EnterScope())
			{
				if (__ClearIndexingQueueCommand0 == null)
				{
					__ClearIndexingQueueCommand0 = databaseConnection.CreateCommand();
					__ClearIndexingQueueCommand0.CommandText =
						"DELETE FROM IndexingQueue;";
					__ClearIndexingQueueCommand0.Transaction = null;
					__ClearIndexingQueueCommand0.Prepare();
				}
				__ClearIndexingQueueCommand0.ExecuteNonQuery();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)] SqliteCommand? __ClearIndexingQueueCommand0;

		/// Updates flags of indexing entry
		[ExecuteDbCommand("UPDATE IndexedAttachmentItems SET flags = @flags WHERE id = @oid")]
		void UpdateFlags(ulong oid, IndexedAttachmentFlags flags)
		{
			// Parameter order is oid then flags here, the reverse of the SQL text, and the reuse
			// branch follows that same order.
			using (__UpdateFlagsCommand0Lock.EnterScope())
			{
				if (__UpdateFlagsCommand0 != null)
				{
					((SqliteParameter)__UpdateFlagsCommand0.Parameters[0]).Value = oid;
					((SqliteParameter)__UpdateFlagsCommand0.Parameters[1]).Value = (int)flags;
				}
				else
				{
					__UpdateFlagsCommand0 = databaseConnection.CreateCommand();
					__UpdateFlagsCommand0.CommandText =
						"UPDATE IndexedAttachmentItems SET flags = @flags WHERE id = @oid";
					__UpdateFlagsCommand0.Parameters.Add(new SqliteParameter("@oid", oid) {IsNullable = false});
					__UpdateFlagsCommand0.Parameters.Add(new SqliteParameter("@flags", (int)flags) {IsNullable = false});
					__UpdateFlagsCommand0.Transaction = null;
					__UpdateFlagsCommand0.Prepare();
				}
				__UpdateFlagsCommand0.ExecuteNonQuery();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)] SqliteCommand? __UpdateFlagsCommand0;

		/// <summary>
		/// Writes flags and the parent date, as ticks, in one statement; Update picks it when
		/// parentItemDate is among the changed properties.
		/// </summary>
		[ExecuteDbCommand("UPDATE IndexedAttachmentItems SET flags = @flags, parentItemDate = @parentItemDate WHERE id = @oid")]
		void UpdateFlagsAndParentItemDate(ulong oid, IndexedAttachmentFlags flags, DateTime parentItemDate)
		{
			using (__UpdateFlagsAndParentItemDateCommand0Lock.EnterScope())
			{
				if (__UpdateFlagsAndParentItemDateCommand0 != null)
				{
					((SqliteParameter)__UpdateFlagsAndParentItemDateCommand0.Parameters[0]).Value = oid;
					((SqliteParameter)__UpdateFlagsAndParentItemDateCommand0.Parameters[1]).Value = (int)flags;
					((SqliteParameter)__UpdateFlagsAndParentItemDateCommand0.Parameters[2]).Value = parentItemDate.Ticks;
				}
				else
				{
					__UpdateFlagsAndParentItemDateCommand0 = databaseConnection.CreateCommand();
					__UpdateFlagsAndParentItemDateCommand0.CommandText =
						"UPDATE IndexedAttachmentItems SET flags = @flags, parentItemDate = @parentItemDate WHERE id = @oid";
					__UpdateFlagsAndParentItemDateCommand0.Parameters.Add(new SqliteParameter("@oid", oid) {IsNullable = false});
					__UpdateFlagsAndParentItemDateCommand0.Parameters.Add(new SqliteParameter("@flags", (int)flags) {IsNullable = false});
					__UpdateFlagsAndParentItemDateCommand0.Parameters.Add(new SqliteParameter("@parentItemDate", parentItemDate.Ticks) {IsNullable = false});
					__UpdateFlagsAndParentItemDateCommand0.Transaction = null;
					__UpdateFlagsAndParentItemDateCommand0.Prepare();
				}
				__UpdateFlagsAndParentItemDateCommand0.ExecuteNonQuery();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)] SqliteCommand? __UpdateFlagsAndParentItemDateCommand0;

		/// <summary>
		/// Runs the base disposal first, then disposes each cached command; commands never created
		/// are still null and are skipped.
		/// </summary>
		protected override void OnDisposingGeneratedCode()
		{
			base.OnDisposingGeneratedCode();
			loadOidsCommand?.Dispose();
			__AddCommand0?.Dispose();
			__SelectByParentItemCommand0?.Dispose();
			__AddIndexedContentCommand0?.Dispose();
			__AddIndexedDataCommand0?.Dispose();
			__AddThumbnailCommand0?.Dispose();
			__SelectThumbnailCommand0?.Dispose();
			__SelectContentCommand0?.Dispose();
			__SelectContentByAttachmentCommand0?.Dispose();
			__ReadIndexingQueueCommand0?.Dispose();
			__AddToQueueCommand0?.Dispose();
			__RemoveFromQueueCommand0?.Dispose();
			__ClearIndexingQueueCommand0?.Dispose();
			__UpdateFlagsCommand0?.Dispose();
			__UpdateFlagsAndParentItemDateCommand0?.Dispose();
		}

		/// <summary>
		/// Typed reader over the rows of SelectByParentItem that turns each row into an item
		/// through the repository's Load and holds the command lock until disposed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private class SelectByParentItemTypedReader0 : ITypedDataReader<IIndexedAttachmentRepositoryItem>
		{
			private readonly IDataReader reader;
			private readonly DbIndexedAttachmentRepository repository;
			private readonly Lock readerLock;
			private Boolean disposed = false;
			public SelectByParentItemTypedReader0(IDataReader reader, DbIndexedAttachmentRepository repository, Lock @lock)
			{
				this.reader = reader;
				this.repository = repository;
				readerLock = @lock;
			}

			/// <summary>
			/// Returns false with a null row once the underlying reader is exhausted.
			/// </summary>
			public Boolean TryRead([NotNullWhen(true)] out IIndexedAttachmentRepositoryItem? row)
			{
				if (reader.Read())
				{
					// Column 7 is the email address and column 8 the display name, passed in that
					// order to Load; the date column is read as UTC ticks.
					row = repository.Load((ulong) reader.GetInt64(0), (IndexedAttachmentFlags) reader.GetInt32(1), reader.GetString(2), reader.GetInt64(3), reader.IsDBNull(4) ? null : reader.GetBoolean(4), reader.GetString(5), reader.GetString(6), reader.GetString(7), reader.GetString(8), reader.GetInt32(9), (ulong) reader.GetInt64(10), reader.GetString(11), new DateTime(reader.GetInt64(12), DateTimeKind.Utc), (ulong) reader.GetInt64(13));
					return true;
				}
				else
				{
					row = default(IIndexedAttachmentRepositoryItem);
					return false;
				}
			}
			
			/// <summary>
			/// The finalizer calls Dispose so the reader and lock are released even if the caller
			/// never disposes.
			/// </summary>
			~SelectByParentItemTypedReader0()
			{
				Dispose();
			}
			
			/// <summary>
			/// The underlying reader is disposed on every call, but the disposed flag releases the
			/// lock at most once; suppressing finalization keeps the finalizer from running after
			/// an explicit Dispose.
			/// </summary>
			public void Dispose()
			{
				reader.Dispose();
				if (!disposed)
				{
					disposed = true;
					readerLock.Exit();
				}
				GC.SuppressFinalize(this);
			}

			/// <summary>
			/// Passes through to the underlying reader's NextResult.
			/// </summary>
			public Boolean NextResult() => reader.NextResult();
		}
		
		
		/// <summary>
		/// Typed reader over ReadIndexingQueue rows that builds IndexingQueueRepositoryItem values
		/// and releases the command lock on Dispose.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private class ReadIndexingQueueTypedReader0 : ITypedDataReader<IndexingQueueRepositoryItem>
		{
			private readonly IDataReader reader;
			private readonly Lock readerLock;
			private Boolean disposed = false;
			public ReadIndexingQueueTypedReader0(IDataReader reader, Lock @lock)
			{
				this.reader = reader;
				readerLock = @lock;
			}

			public Boolean TryRead([NotNullWhen(true)] out IndexingQueueRepositoryItem? row)
			{
				if (reader.Read())
				{
					// Column 1 (item id) is passed before column 0 (item type), the grouped action
					// is cast back to QueueAction, and the earliest timestamp is read as UTC
					// ticks.
					row = new IndexingQueueRepositoryItem((ulong) reader.GetInt64(1), reader.GetInt32(0), (QueueAction) reader.GetInt32(2), new DateTime(reader.GetInt64(3), DateTimeKind.Utc));
					return true;
				}
				else
				{
					row = default(IndexingQueueRepositoryItem);
					return false;
				}
			}
			
			~ReadIndexingQueueTypedReader0()
			{
				Dispose();
			}
			
			/// <summary>
			/// Same release rule as the other reader: the underlying reader is disposed each time,
			/// the lock is released only on the first call.
			/// </summary>
			public void Dispose()
			{
				reader.Dispose();
				if (!disposed)
				{
					disposed = true;
					readerLock.Exit();
				}
				GC.SuppressFinalize(this);
			}

			public Boolean NextResult() => reader.NextResult();
		}
	}
}
