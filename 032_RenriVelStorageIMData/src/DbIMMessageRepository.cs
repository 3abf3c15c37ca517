using System;
using System.Collections.Generic;
using System.Data;
using System.Text.Json;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.IM.Data
{
    /// <summary>
    /// Repository for the chat messages of an account, kept in the IMMessages table of the account's
    /// single-file database (schema in DbIMMessageRepository.initial.sql). The columns carry the names
    /// the chat queries (UserQuery, ChannelQuery, ThreadQuery, MessageTypeQuery, IMFlagsQuery,
    /// OlderThanQuery) filter on.
    /// </summary>
    public class DbIMMessageRepository : DbRepository<IIMMessageRepositoryItem>
    {
        private const string Columns = "\"id\", \"accountId\", \"contactId\", \"iMType\", \"userUin\", \"flags\", \"type\", \"time\", \"thread\", \"subject\", \"message\", \"uniqueId\", \"folder\", \"threadInfo\"";

        public DbIMMessageRepository(DataStore dataStore, string dbLocation, SingleFileDatabaseContext singleFileDatabaseContext)
            : base(dataStore, dbLocation, "IMMessages", singleFileDatabaseContext, new[] { "im_data" }, new string[0], false)
        {
        }

        public override int HighestSupportedVersion => 1;

        /// <summary>
        /// Messages found in the cache are taken from there; the others are read by id and cached.
        /// An id with no row leaves its slot null.
        /// </summary>
        public override void FindByOids(IList<ulong> oids, IIMMessageRepositoryItem[] items)
        {
            this.ThrowIfDisposed();
            using (this.databaseLock.ReadLock())
            {
                this.ThrowIfDisposed();
                lock (this.objectCache)
                {
                    for (int i = 0; i < oids.Count; i++)
                    {
                        if (this.objectCache.TryGetValue(oids[i], out items[i]))
                        {
                            continue;
                        }
                        using (IDbCommand command = this.databaseConnection.CreateCommand())
                        {
                            command.CommandText = "SELECT " + Columns + " FROM " + this.indexTable + " WHERE id=@id";
                            command.AddParameter("@id", oids[i]);
                            using (IDataReader reader = command.ExecuteReader())
                            {
                                items[i] = reader.Read() ? Load(reader) : null;
                            }
                        }
                        if (items[i] != null)
                        {
                            this.objectCache[oids[i]] = items[i];
                        }
                    }
                }
            }
        }

        private static IIMMessageRepositoryItem Load(IDataReader reader)
        {
            // SQLite gives integers back as long; the casts go through long before the enum or ulong.
            return new IMMessageRepositoryItem((ulong)(long)reader["id"],
                reader["accountId"] is DBNull ? null : (string)reader["accountId"],
                (ulong)(long)reader["contactId"],
                (IMType)(long)reader["iMType"],
                reader["userUin"] is DBNull ? null : (string)reader["userUin"],
                (IMFlags)(long)reader["flags"],
                (MessageType)(long)reader["type"],
                new DateTime((long)reader["time"], DateTimeKind.Utc), // stored as its ticks (AddParameter)
                reader["thread"] is DBNull ? null : (string)reader["thread"],
                reader["subject"] is DBNull ? null : (string)reader["subject"],
                (string)reader["message"],
                reader["uniqueId"] is DBNull ? null : (string)reader["uniqueId"],
                reader["folder"] is DBNull ? 0 : (ulong)(long)reader["folder"],
                reader["threadInfo"] is DBNull ? null : JsonSerializer.Deserialize<ThreadInfo>((string)reader["threadInfo"]));
        }

        /// <summary>
        /// Takes a fresh key for the row and returns a new item carrying it; the item passed in keeps
        /// its own oid.
        /// </summary>
        protected override IIMMessageRepositoryItem Store(IIMMessageRepositoryItem message)
        {
            ulong id = this.GetPrimaryKey();
            DateTime time = message.Time.ToUniversalTime();
            using (IDbCommand command = this.databaseConnection.CreateCommand())
            {
                command.CommandText = "INSERT INTO " + this.indexTable + " (" + Columns + ") VALUES (@id, @accountId, @contactId, @iMType, @userUin, @flags, @type, @time, @thread, @subject, @message, @uniqueId, @folder, @threadInfo)";
                command.AddParameter("@id", id);
                command.AddParameter("@accountId", message.AccountId);
                command.AddParameter("@contactId", message.UserIMId);
                command.AddParameter("@iMType", (long)message.IMType);
                command.AddParameter("@userUin", message.UserUIN);
                command.AddParameter("@flags", (long)message.Flags);
                command.AddParameter("@type", (long)message.Type);
                command.AddParameter("@time", time);
                command.AddParameter("@thread", message.Thread);
                command.AddParameter("@subject", message.Subject);
                command.AddParameter("@message", message.Message);
                command.AddParameter("@uniqueId", message.UniqueId);
                command.AddParameter("@folder", message.FolderId);
                command.AddParameter("@threadInfo", message.ThreadInfo == null ? null : JsonSerializer.Serialize(message.ThreadInfo));
                command.ExecuteNonQuery();
            }
            return new IMMessageRepositoryItem(id, message.AccountId, message.UserIMId, message.IMType, message.UserUIN, message.Flags,
                message.Type, time, message.Thread, message.Subject, message.Message, message.UniqueId, message.FolderId, message.ThreadInfo);
        }

        /// <summary>
        /// The account id, flags, type, thread, subject, text, folder and thread info of a stored message can change;
        /// any other property name throws NotSupportedException.
        /// </summary>
        protected override void Update(IEnumerable<IIMMessageRepositoryItem> messages, IEnumerable<string> propertyNames)
        {
            foreach (IIMMessageRepositoryItem message in messages)
            {
                foreach (string propertyName in propertyNames)
                {
                    object value = propertyName switch
                    {
                        "accountId" => message.AccountId,
                        "flags" => (long)message.Flags,
                        "type" => (long)message.Type,
                        "thread" => message.Thread,
                        "subject" => message.Subject,
                        "message" => message.Message,
                        "folder" => message.FolderId,
                        "threadInfo" => message.ThreadInfo == null ? null : JsonSerializer.Serialize(message.ThreadInfo),
                        _ => throw new NotSupportedException()
                    };
                    using (IDbCommand command = this.databaseConnection.CreateCommand())
                    {
                        command.CommandText = "UPDATE " + this.indexTable + " SET " + propertyName + "=@value WHERE id=@id";
                        command.AddParameter("@id", message.Oid);
                        command.AddParameter("@value", value);
                        command.ExecuteNonQuery();
                    }
                }
            }
        }
    }
}
