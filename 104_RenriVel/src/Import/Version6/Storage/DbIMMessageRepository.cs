using System;
using System.Collections.Generic;
using System.Data;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Storage;
using RenriVel.Storage.Data;
using RenriVel.Storage.IM.Data;

namespace RenriVel.Import.Version6.Storage
{
    /// <summary>
    /// Read-only repository over the old instant-messaging history.
    /// </summary>
    internal class DbIMMessageRepository : DbRepositoryV6<IIMMessageRepositoryItem>
    {
        public DbIMMessageRepository(DataStore dataStore)
            : base(dataStore, "", "im_data.IMMessages", new[] { "im_data" })
        {
        }

        protected override IIMMessageRepositoryItem Load(System.Data.IDataReader reader)
        {
            // A null iMType maps to IMType.Unknown and a null subject to an empty string. Every
            // message is loaded as Outgoing, whatever its direction. The account is given by the
            // target repository the message is added to.
            return new IMMessageRepositoryItem(reader.GetUInt64("id"), null, 0, reader["iMType"] is DBNull ? IMType.Unknown : (IMType)(long)reader["iMType"], (string)reader["userUin"],
            (IMFlags)(long)reader["flags"] | IMFlags.Outgoing, MessageType.Standard, DateTime.SpecifyKind(reader.GetDateTime(reader.GetOrdinal("time")), DateTimeKind.Utc),
            (string)reader["thread"], reader["subject"] is DBNull ? "" : (string)reader["subject"], (string)reader["message"], (string)reader["uniqueId"]);
        }

        protected override IIMMessageRepositoryItem Store(IIMMessageRepositoryItem message) => throw new NotImplementedException();
        protected override void Update(IEnumerable<IIMMessageRepositoryItem> messages, IEnumerable<string> propertyNames) => throw new NotSupportedException();
    }
}
