/*
 * Stores attachment records in the attachments.Attachments table of an SQLite database and turns
 * rows back into DbAttachmentRepositoryItem objects. Inserts and content reads use two commands
 * prepared once in the constructor and reused: parameters are added before each execution and
 * cleared afterwards. Rows are loaded without their content, which each item fetches later through
 * LoadAttachmentContent. Updates build a fresh UPDATE statement per item from the changed property
 * names. Removals find attachments by owner oid and owner kind, then hand them to the base class.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

using System.Data.SQLite;

using RenriVel.Db;
using RenriVel.Mail.Streams;
using RenriVel.Plugin.Tags.Data.SQLite;
using RenriVel.Storage.Attachment.Data;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Data.SQLite
{
    internal class DbAttachmentRepository : DbRepository<IAttachmentRepositoryItem>, IAttachmentRepository
    {
        private readonly IDbCommand addCommand;
        private readonly IDbCommand loadContentCommand;

        public DbAttachmentRepository(Compactor compactor)
            : base(compactor, "attachments.Attachments", new string[] { "attachments" })
        {
            addCommand = databaseConnection.CreateCommand();
            addCommand.CommandText = "INSERT INTO attachments.Attachments " +
                "(\t\"id\",\"attachmentsItemId\",\"type\", \"attachmentType\", \"filename\"," +
                "\"size\", \"description\", \"referenceUri\", \"content\")" +
                "\tVALUES " +
                "\t(@id, @attachmentsItemId, @type, @attachmentType, @filename," +
                "@size, @description, @referenceUri, @content);" +
                "SELECT @id;";
            addCommand.Prepare();
            
            // Shared by all content loads, which is why LoadAttachmentContent locks on it while
            // binding and reading.
            loadContentCommand = databaseConnection.CreateCommand();
            loadContentCommand.CommandText = "SELECT content FROM attachments.Attachments WHERE id=@id";
            loadContentCommand.Prepare();
        }

        protected override void Dispose(bool disposing)
        {
            if (addCommand != null)
            {
                addCommand.Dispose();
            }
            if (loadContentCommand != null)
            {
                loadContentCommand.Dispose();
            }
            
            base.Dispose(disposing);
        }
        
        protected override IAttachmentRepositoryItem Load(IDataReader reader)
        {
            // SQLite returns integers as long, so each numeric column is unboxed to long before
            // narrowing to ulong, int or an enum. A NULL attachmentType becomes 0. Content is
            // passed as null, so the bytes are fetched only when first asked for.
            return new DbAttachmentRepositoryItem((ulong)((long)reader["id"]), this,
                (ulong)((long)reader["attachmentsItemId"]),
                (AttachmentsItemType)((int)((long)reader["type"])),
                (RenriVel.Attachments.AttachmentType)(reader["attachmentType"] is System.DBNull ? 0 : (int)(long)reader["attachmentType"]),
                (string)reader["filename"], (long)reader["size"],
                (string)reader["description"], reader["referenceUri"] as string,
                null);
        }

        internal byte[] LoadAttachmentContent(DbAttachmentRepositoryItem attachment)
        {
            byte[] content = null;
            
            // The database read lock is taken first, then the command lock, so each reader has the
            // shared command's parameter list to itself.
            using (databaseLock.ReadLock())
            {
                lock (loadContentCommand)
                {
                    Database.AddParameter(loadContentCommand, "@id", attachment.Oid);

                    using (IDataReader reader = loadContentCommand.ExecuteReader())
                    {
                        reader.Read();

                        // The as cast yields null when the column holds DBNull or any non-byte
                        // value; ContentStream then turns that null into Stream.Null.
                        content = reader["content"] as byte[];
                    }

                    // Clearing the parameters lets the next call bind @id onto an empty list.
                    Database.ClearParameters(loadContentCommand);
                }
            }

            return content;
        }

        protected override IAttachmentRepositoryItem Store(IAttachmentRepositoryItem attachment)
        {
            // Filename and description must be non-null before anything is bound. ReferenceUri and
            // Content may be null.
            if (attachment.Filename == null)
            {
                throw new ArgumentException("Attachment filename cannot be null.");
            }
            if (attachment.Description == null)
            {
                throw new ArgumentException("Attachment description cannot be null.");
            }
            
            // GetPrimaryKey supplies the id here, and the same value comes back from ExecuteScalar
            // through SELECT @id.
            Database.AddParameter(addCommand, "@id", GetPrimaryKey());
            Database.AddParameter(addCommand, "@attachmentsItemId", attachment.AttachmentsItemOid);
            Database.AddParameter(addCommand, "@type", (int)attachment.Type);
            Database.AddParameter(addCommand, "@attachmentType", (int)attachment.AttachmentType);
            Database.AddParameter(addCommand, "@filename", attachment.Filename);
            Database.AddParameter(addCommand, "@size", attachment.Size);
            Database.AddParameter(addCommand, "@description", attachment.Description);
            Database.AddParameter(addCommand, "@referenceUri", attachment.ReferenceUri);
            Database.AddParameter(addCommand, "@content", attachment.Content);

            ulong oid = (ulong)((long)addCommand.ExecuteScalar());

            Database.ClearParameters(addCommand);

            // The result is a new DbAttachmentRepositoryItem bound to this repository, which holds
            // the passed-in content only through its weak cache.
            var newItem = new DbAttachmentRepositoryItem(oid, this, attachment);
            return newItem;
        }

        protected override void Update(IEnumerable<IAttachmentRepositoryItem> attachmentItems, IEnumerable<string> propertyNames)
        {
            // Every item must be a DbAttachmentRepositoryItem; any other IAttachmentRepositoryItem
            // fails the cast in the foreach.
            foreach (DbAttachmentRepositoryItem attachment in attachmentItems)
            {
                using (IDbCommand updateCommand = databaseConnection.CreateCommand())
                {
                    // Builds the SET list from the property names. For filename and size, the
                    // final statement reads UPDATE table SET filename=@filename,size=@size WHERE
                    // id=@id.
                    StringBuilder sb = new StringBuilder();
                    foreach (string propertyName in propertyNames)
                    {
                        string paramName = "@" + propertyName;

                        sb.AppendFormat("{0}={1},", propertyName, paramName);

                        // Only filename, size and description can be updated. Any other name
                        // throws NotImplementedException before this item's command runs, so none
                        // of its columns are written.
                        switch (propertyName)
                        {
                            case "filename":
                                if (attachment.Filename == null)
                                {
                                    throw new ArgumentException("Attachment filename cannot be null.");
                                }
                                
                                Database.AddParameter(updateCommand, paramName, attachment.Filename);
                                break;
                            case "size":
                                Database.AddParameter(updateCommand, paramName, attachment.Size);
                                break;
                            case "description":
                                if (attachment.Description == null)
                                {
                                    throw new ArgumentException("Attachment description cannot be null.");
                                }
                                
                                Database.AddParameter(updateCommand, paramName, attachment.Description);
                                break;
                            default:
                                throw new NotImplementedException("TODO_STORAGE");
                        }
                    }
                    
                    // Drops the comma left after the last assignment.
                    sb.Remove(sb.Length - 1, 1);

                    // Property names go into the SQL text as they are, so only names accepted by
                    // the switch above can reach it.
                    updateCommand.CommandText = string.Format("UPDATE " + this.indexTable + " SET {0} WHERE id=@id", sb.ToString());
                    Database.AddParameter(updateCommand, "@id", attachment.Oid);
                    
                    updateCommand.ExecuteNonQuery();
                }
            }
        }

        public void RemoveItemAttachments<T>(IEnumerable<T> items, AttachmentsItemType attachmentsItemType)
            where T : IRepositoryItem
        {
            // Collects the owners' oids so that one query can match attachments of all of them.
            List<ulong> oids = new List<ulong>();
            
            foreach (T item in items)
            {
                oids.Add(item.Oid);
            }

            // The query combines a list match on attachmentsItemId with a field match on type. Its
            // results are copied into a list before Remove runs, so the search finishes before any
            // removal starts.
            this.Remove(this, new List<IAttachmentRepositoryItem>(this.Find(new QueryDefinition(
                new BooleanQuery(true,
                    new IntegerListQuery("attachmentsItemId", oids),
                    new FieldQuery("type", (ulong)attachmentsItemType))))));
        }
        
        protected override void Invalidate<ST>(IEnumerable<ST> items)
        {
            // After the base invalidation, each item's store reference is cleared, which detaches
            // it from this repository.
            base.Invalidate(items);
            
            foreach (IAttachmentRepositoryItem item in items)
            {
                ((DbAttachmentRepositoryItem)item).store = null;
            }
        }
    }
}
