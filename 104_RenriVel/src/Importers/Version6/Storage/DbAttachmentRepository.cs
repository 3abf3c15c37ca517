/*
 * Reads attachment rows into items that carry metadata but no content, and fetches each content
 * blob separately when it is asked for. Load builds a DbAttachmentRepositoryItem from a reader
 * row, passing this repository as its store and null as its content. That item later calls
 * LoadAttachmentContent, which runs one prepared command held for the repository's lifetime. The
 * command is disposed together with the repository.
 */
using System;
using System.Data;
using RenriVel.Attachments;
using RenriVel.Storage.Attachment;
using RenriVel.Storage.Attachment.Data;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using RenriVel.Streams;

namespace RenriVel.Importers.Version6.Storage
{
    internal class DbAttachmentRepository : DbRepository<IAttachmentRepositoryItem>
    {
        private readonly IDbCommand loadContentCommand;

        public DbAttachmentRepository(DataStore dataStore)
            : base(dataStore, "", "attachments.Attachments", new[] { "attachments" })
        {
            // The content query is created and prepared once here, then reused for every content
            // load instead of being built per call.
            loadContentCommand = databaseConnection.CreateCommand();
            loadContentCommand.CommandText = "SELECT content FROM attachments.Attachments WHERE id=@id";
            loadContentCommand.Prepare();
        }

        protected override void Dispose(bool disposing)
        {
            if(loadContentCommand != null) loadContentCommand.Dispose();
            base.Dispose(disposing);
        }

        protected override IAttachmentRepositoryItem Load(IDataReader reader)
        {
            // Integer columns are read as long and then cast, since the row values come back as
            // 64-bit integers. A NULL attachmentType maps to Unknown, and `as string` turns a NULL
            // referenceUri into null. Filename and description are cast directly, so a NULL in
            // either column throws InvalidCastException.
            return new DbAttachmentRepositoryItem(
                (ulong)(long)reader["id"],
                this,
                (ulong)(long)reader["attachmentsItemId"],
                (AttachmentsItemType)(long)reader["type"],
                reader["attachmentType"] is DBNull ? AttachmentType.Unknown : (AttachmentType)(long)reader["attachmentType"],
                (string)reader["filename"],
                (long)reader["size"],
                (string)reader["description"],
                reader["referenceUri"] as string,
                null);
        }

        internal byte[] LoadAttachmentContent(DbAttachmentRepositoryItem attachment)
        {
            byte[] content = null;

            using (databaseLock.ReadLock())
            {
                // All callers share one command object, and each call adds a parameter and later
                // clears it, so this lock keeps two threads from mixing their parameters.
                lock (loadContentCommand)
                {
                    AddParameter(loadContentCommand, "@id", attachment.Oid);
                    using (var reader = loadContentCommand.ExecuteReader())
                    {
                        reader.Read();
                        // `as byte[]` yields null for a NULL content column rather than throwing.
                        content = reader["content"] as byte[];
                    }
                    // Clearing the parameter leaves the shared command empty, ready for the next
                    // AddParameter.
                    ClearParameters(loadContentCommand);
                }
            }

            return content;
        }
    }
}
