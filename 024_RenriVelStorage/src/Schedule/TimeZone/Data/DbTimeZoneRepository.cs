/*
 * Stores time zone records in the timezones.TimeZones table on top of the generic DbRepository
 * base. Each row holds an id, a hash in bytes and the serialized zone in bytes. The constructor
 * prepares an insert command and a hash lookup command once, and each call fills their parameters
 * and clears them again. Store writes a row under a key taken from GetPrimaryKey, and Load turns a
 * row back into an item. TryFindTimeZoneByHash only resolves the id by hash, then loads the full
 * row through FindByOid. Update throws, so stored rows can't be changed through this class.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RenriVel.Storage.Backup;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Schedule.TimeZone.Data
{
    public class DbTimeZoneRepository : DbRepository<ITimeZoneRepositoryItem>, ITimeZoneRepository
    {
        private readonly IDbCommand addCommand;
        private readonly IDbCommand findTimeZoneByHashCommand;

        public DbTimeZoneRepository(DataStore dataStore, string dbLocation)
            : base(dataStore, dbLocation, "timezones.TimeZones", new[] { "timezones" })
        {
            this.addCommand = this.databaseConnection.CreateCommand();
            // The trailing SELECT @id makes ExecuteScalar return the key that was just inserted,
            // so no second query is needed.
            this.addCommand.CommandText =
            "INSERT INTO timezones.TimeZones " +
            "(" +
            "\t\"id\", " +
            "\"timeZoneHash\", " +
            "\"timeZone\"" +
            ")" +
            "\tVALUES " +
            "\t(" +
            "@id, " +
            "@timeZoneHash, " +
            "@timeZone" +
            ");" +
            "SELECT @id;";
            this.addCommand.Prepare();

            this.findTimeZoneByHashCommand = this.databaseConnection.CreateCommand();
            this.findTimeZoneByHashCommand.CommandText = "SELECT \"id\" FROM timezones.TimeZones WHERE timeZoneHash= @timeZoneHash";
            this.findTimeZoneByHashCommand.Prepare();
        }

        /// <summary>
        /// Both prepared commands are released before the base class runs its own disposal.
        /// </summary>
        protected override void OnDisposing()
        {
            this.addCommand.Dispose();
            this.findTimeZoneByHashCommand.Dispose();
            base.OnDisposing();
        }

        protected override ITimeZoneRepositoryItem Load(IDataReader reader)
        {
            // A GetBytes call with a null buffer returns the field length, so each blob is read in
            // two passes: size, then copy. Ordinal 1 is the hash and ordinal 2 the serialized
            // zone.
            int length = (int)reader.GetBytes(1, 0, null, 0, 0);
            byte[] timeZoneHash = new byte[length];
            reader.GetBytes(1, 0, timeZoneHash, 0, length);

            length = (int)reader.GetBytes(2, 0, null, 0, 0);
            byte[] timeZone = new byte[length];
            reader.GetBytes(2, 0, timeZone, 0, length);

            // The id is read as a signed long and reinterpreted as the unsigned oid.
            return new TimeZoneRepositoryItem(oid: (ulong)(long)reader["id"],
                                              timeZoneHash: timeZoneHash,
                                              timeZone: timeZone);
        }
        protected override ITimeZoneRepositoryItem Store(ITimeZoneRepositoryItem timeZone)
        {
            // The key comes from GetPrimaryKey, not from the database. Parameters are cleared
            // after execution so the prepared command can be reused on the next call.
            AddParameter(this.addCommand, "@id", this.GetPrimaryKey());
            AddParameter(this.addCommand, "@timeZoneHash", timeZone.TimeZoneHash);
            AddParameter(this.addCommand, "@timeZone", timeZone.TimeZone);
            long id = (long)this.addCommand.ExecuteScalar();
            ClearParameters(this.addCommand);

            // The result is a new item carrying the assigned id, while the input item keeps its
            // own oid.
            return new TimeZoneRepositoryItem(oid: (ulong)id,
                                              timeZoneHash: timeZone.TimeZoneHash,
                                              timeZone: timeZone.TimeZone);
        }
        protected override void Update(IEnumerable<ITimeZoneRepositoryItem> messages, IEnumerable<string> propertyNames)
        {
            throw new NotSupportedException();
        }

        public bool TryFindTimeZoneByHash(byte[] hash, out ITimeZoneRepositoryItem timeZone)
        {
            // The lock stops the add-parameter, execute and clear steps on the shared command from
            // interleaving between threads.
            lock (this.findTimeZoneByHashCommand)
            {
                AddParameter(this.findTimeZoneByHashCommand, "@timeZoneHash", hash);
                using (IDataReader reader = this.findTimeZoneByHashCommand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Only the first matching row is used. Parameters are cleared here because
                        // the early return skips the cleanup after the loop.
                        ClearParameters(this.findTimeZoneByHashCommand);
                        // The full row is loaded by id, so a hash match yields a complete item.
                        timeZone = this.FindByOid((ulong)(long)reader["id"]);
                        return true;
                    }
                }
                ClearParameters(this.findTimeZoneByHashCommand);
            }

            timeZone = null;
            return false;
        }
    }
}
