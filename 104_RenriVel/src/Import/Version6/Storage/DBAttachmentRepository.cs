/*
 * Reads attachment rows from the attachments database into repository items whose content is
 * loaded only when asked for. Load turns each row into a DbAttachmentRepositoryItem that keeps a
 * reference back to this repository. Reading that item's ContentStream calls
 * LoadAttachmentContent, which copies the row's content blob into memory. The item holds the
 * result only through a weak reference, so a stream that has been garbage collected is loaded
 * again on the next access.
 */
using System;
using System.Data;
using System.IO;
using System.Threading;
using Microsoft.Data.Sqlite;
using RenriVel.Attachments;
using RenriVel.Storage.Attachment;
using RenriVel.Storage.Attachment.Data;
using RenriVel.Storage.Data;
using RenriVel.Streams;

namespace RenriVel.Import.Version6.Storage
{
	internal class DbAttachmentRepository : DbRepositoryV6<IAttachmentRepositoryItem>
	{
		public DbAttachmentRepository(DataStore dataStore) : base(dataStore, string.Empty, "attachments.Attachments", "attachments")
		{
		}

		protected override IAttachmentRepositoryItem Load(IDataReader reader)
		{
			// The filename is read once because it serves both as the item's filename and as the
			// input for the content type mapping.
			var filename = (string)reader["filename"];
			return new DbAttachmentRepositoryItem(
				(ulong)(long)reader["id"],
				this,
				(ulong)(long)reader["attachmentsItemId"],
				(AttachmentsItemType)(int)(long)reader["type"],
				reader["attachmentType"] is DBNull ? AttachmentType.Local : (AttachmentType)(int)(long)reader["attachmentType"],
				filename,
				(long)reader["size"],
				(string)reader["description"],
				reader["referenceUri"] as string,
				FileExtensionContentTypeMap.MapFileNameToContentType(filename));
		}

		internal ScatteredMemoryStream LoadAttachmentContent(DbAttachmentRepositoryItem attachment)
		{
			// The blob row id is the item's Oid, and the final true opens it read-only.
			using (var blobStream = new SqliteBlob(databaseConnection, "attachments", "Attachments", "content", (long)attachment.Oid, true))
			{
				var outputStream = new ScatteredMemoryStream();

				StreamHelper.CopyStream(blobStream, outputStream, CancellationToken.None);
				// Rewind so callers read the copied content from its start.
				outputStream.Position = 0;

				return outputStream;
			}
		}
	}

	internal class DbAttachmentRepositoryItem : AttachmentRepositoryItem
	{
		internal DbAttachmentRepository store;

		protected WeakReference? contentCache;

		public DbAttachmentRepositoryItem(ulong oid, DbAttachmentRepository store, ulong attachmentsItemOid, AttachmentsItemType type, AttachmentType attachmentType, string filename, long size, string description, string? referenceUri, string? contentType)
			: base(oid, attachmentsItemOid, type, attachmentType, filename, size, description, referenceUri, null, contentType)
		{
			this.store = store;
		}

		public override Stream? ContentStream
		{
			get
			{
				// This misses when content was never loaded or when the weakly held stream has
				// been collected.
				if (contentCache?.Target is not Stream contentStream)
				{
					contentStream = store.LoadAttachmentContent(this);
					if (contentStream != null)
					{
						contentCache = new WeakReference(contentStream);
					}
				}

				// Callers get Stream.Null rather than null.
				return contentStream ?? Stream.Null;
			}
		}

		/// <summary>
		/// Keeps the same Oid and repository but replaces the attachments item id; the copy starts
		/// with no cached content, so it loads on first access.
		/// </summary>
		public DbAttachmentRepositoryItem UpdateItemId(ulong oid)
		{
			return new DbAttachmentRepositoryItem(
				Oid,
				store,
				oid,
				Type,
				AttachmentType,
				Filename,
				Size,
				Description,
				ReferenceUri,
				ContentType);
		}
	}
}
